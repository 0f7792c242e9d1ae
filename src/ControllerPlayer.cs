using UnityEngine;

/// <summary>
/// A human's controller: the left stick of the slot's local controller moves, X punches. For an AI
/// slot the AI hooks write _movement and _punch instead. overrideMovement walks the player to
/// target.
/// </summary>
public class ControllerPlayer : ControllerLogicBase
{
    public Vector3 _movement;
    public bool _punch;
    public bool overrideMovement;
    public Transform target;

    public override Vector3 GetMovement(bool useCached = false)
    {
        if (overrideMovement && target != null)
        {
            Vector3 d = target.position - transform.position;
            d.y = 0;
            return d.magnitude > 0.1f ? d.normalized : Vector3.zero;
        }
        if (!enableInput)
        {
            return Vector3.zero;
        }
        PlayerSlot slot = PlayerManager.instance.players[playerNum];
        if (slot.isAI)
        {
            return _movement;
        }
        return new Vector3(ControllerInput.instance.GetAxis("Left Stick X", slot.localPlayer), 0, ControllerInput.instance.GetAxis("Left Stick Y", slot.localPlayer));
    }

    public override bool GetPunch(bool useCached = false)
    {
        if (!enableInput)
        {
            return false;
        }
        PlayerSlot slot = PlayerManager.instance.players[playerNum];
        return slot.isAI ? _punch : ControllerInput.instance.GetButtonDown("X", slot.localPlayer);
    }
}
