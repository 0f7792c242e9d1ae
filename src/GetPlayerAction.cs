/*
 * Behavior Designer task that writes one chosen action into the BehaviorControllerAI on the same
 * GameObject. OnUpdate succeeds at once, and the write happens only in OnBehaviorComplete, so it
 * takes effect when the tree finishes rather than when this task runs.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetPlayerAction : Action
{
	public Vector3 movement;
	public ControllerLogicBase.PlayerAction playerAction;

	public override void OnStart()
	{
		
	}

	public override TaskStatus OnUpdate()
	{
		return TaskStatus.Success;
	}

    public override void OnBehaviorComplete()
    {
		base.OnBehaviorComplete();
		// PlayerAction values without a case here set nothing. MOVEMENT overwrites the stored
		// vector. The others raise a flag that the controller clears on its next read.
		switch(playerAction)
		{
			case ControllerLogicBase.PlayerAction.JUMP:
				GetComponent<BehaviorControllerAI>().getJump = true;
				break;
			case ControllerLogicBase.PlayerAction.PICKUP:
                GetComponent<BehaviorControllerAI>().getPickupObject = true;
                break;
			case ControllerLogicBase.PlayerAction.PUNCH:
                GetComponent<BehaviorControllerAI>().getPunch = true;
                break;
			case ControllerLogicBase.PlayerAction.USE_ITEM:
                GetComponent<BehaviorControllerAI>().getUseItem = true;
                break;
			case ControllerLogicBase.PlayerAction.MOVEMENT:
                GetComponent<BehaviorControllerAI>().movement = movement;
                break;
		}
		Debug.Log("Behavior Complete - Setting BehavorControllerAI values... to hook into PCC");
	}
}
