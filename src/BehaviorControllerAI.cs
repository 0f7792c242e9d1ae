/*
 * Feeds a character with inputs set by behavior-tree tasks rather than by a player device. Setup
 * makes the PhysicalCharacterController read from this controller and hands the BehaviorTree
 * component its external tree. Tasks then write movement and the get* flags, and the character
 * reads them through the Get* overrides. The useCached argument is ignored by every getter, and
 * movement stays in force until a task overwrites it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

/// <summary>
/// holds state information of the AI controlling a player
/// </summary>
public class BehaviorControllerAI : ControllerLogicBase
{
    public Vector3 movement;
    public bool getJump, getPunch, getKick, getUseItem, getPickupObject;
    public ExternalBehavior behaviorTree;

    public override void Setup(int player)
    {
        base.Setup(player);
        // A PhysicalCharacterController and a BehaviorTree must both be on this GameObject, or the
        // dereferences that follow fail.
        PhysicalCharacterController character = GetComponent<PhysicalCharacterController>();
        character.controller = this;
        character.camera = Camera.main;

        GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().ExternalBehavior = behaviorTree;
    }

    public override void Copy(ControllerLogicBase controller)
    {
		base.Copy(controller);
		(controller as BehaviorControllerAI).behaviorTree = behaviorTree;
	}

    public override Vector3 GetMovement(bool useCached)
    {
        return movement;
    }

    public override bool GetJump(bool useCached)
    {
        // Each button flag is consumed on read. If a task sets getJump once, the first GetJump
        // returns true and every later call returns false until it is set again.
        if (getJump)
        {
            getJump = false; // instant job
            return true;
        }
        return false;
    }

    public override bool GetPunch(bool useCached)
    {
        if (getPunch)
        {
            getPunch = false; // instant job
            return true;
        }
        return false;
    }

    public override bool GetKick(bool useCached)
    {
        if (getKick)
        {
            getKick = false; // instant job
            return true;
        }
        return false;
    }

    public override bool GetUseItem(bool useCached)
    {
        if (getUseItem)
        {
            getUseItem = false;
            return true;
        }
        return false;
    }

    public override bool GetPickupObject(bool useCached)
    {
        if (getPickupObject)
        {
            getPickupObject = false;
            return true;
        }
        return false;
    }

    public override Vector3 GetLookDirection(bool useCached)
    {
        return Vector3.zero; // not important for now
    }
}
