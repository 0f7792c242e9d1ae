using UnityEngine;
using BulletUnity;

/// <summary>
/// The Skeeball ball: its controller's movement pushes its body each fixed step.
/// </summary>
public class NetworkedGooberBubbleController : MonoBehaviour
{
    public float forceScale = 20;

    /// <summary>
    /// The slot the ball was joined to.
    /// </summary>
    public int onlineIndex
    {
        get { return GetComponent<ControllerLogicBase>().playerNum; }
    }

    void FixedUpdate()
    {
        GetComponent<BRigidBody>().AddForce(GetComponent<ControllerLogicBase>().GetMovement() * forceScale);
    }
}
