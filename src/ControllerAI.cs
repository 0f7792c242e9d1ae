using UnityEngine;

/// <summary>
/// A controller that moves along moveDir while useMove is set.
/// </summary>
public class ControllerAI : ControllerLogicBase
{
    public Vector3 moveDir;
    public bool useMove;

    public override Vector3 GetMovement(bool useCached = false)
    {
        return useMove && enableInput ? moveDir : Vector3.zero;
    }
}
