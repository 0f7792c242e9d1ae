using UnityEngine;

/// <summary>
/// Input logic of a player object: what the character should do this frame. Subclasses read a
/// gamepad, an AI, or a behaviour tree.
/// </summary>
public class ControllerLogicBase : MonoBehaviour
{
    public enum PlayerAction
    {
        MOVEMENT,
        JUMP,
        PUNCH,
        USE_ITEM,
        PICKUP
    }

    public int playerNum;
    public bool enableInput = true;

    public virtual void Setup(int player)
    {
        playerNum = player;
    }

    /// <summary>
    /// Copies this controller's settings into another one.
    /// </summary>
    public virtual void Copy(ControllerLogicBase controller)
    {
        controller.playerNum = playerNum;
        controller.enableInput = enableInput;
    }

    public virtual Vector3 GetMovement(bool useCached = false) { return Vector3.zero; }
    public virtual bool GetJump(bool useCached = false) { return false; }
    public virtual bool GetPunch(bool useCached = false) { return false; }
    public virtual bool GetKick(bool useCached = false) { return false; }
    public virtual bool GetUseItem(bool useCached = false) { return false; }
    public virtual bool GetPickupObject(bool useCached = false) { return false; }
    public virtual Vector3 GetLookDirection(bool useCached = false) { return Vector3.zero; }
}
