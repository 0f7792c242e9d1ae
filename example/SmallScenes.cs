using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BulletUnity;
using TMPro;
using UnityEngine;

/// <summary>
/// The behaviour-tree AI, the networked-physics prototype, the orbit camera and a button label.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// A character run by a behaviour tree whose tasks move it along +X and jump.
    /// </summary>
    private static void AiScene()
    {
        EnsurePlayers();
        Add<Camera>(Obj("Main Camera"));
        GameManagerBase gm = Add<GameManagerBase>(Obj("GameManager"));
        GameObject character = Obj("AICharacter");
        Add<PhysicalCharacterController>(character);
        Add<BehaviorTree>(character);
        ExternalBehavior behavior = new ExternalBehavior();
        behavior.tasks.Add(new GetPlayerAction() { playerAction = ControllerLogicBase.PlayerAction.MOVEMENT, movement = new Vector3(1, 0, 0) });
        behavior.tasks.Add(new GetPlayerAction() { playerAction = ControllerLogicBase.PlayerAction.JUMP });
        Add<BehaviorControllerAI>(character, c => c.behaviorTree = behavior);
        gm.characters[0] = character;
    }

    /// <summary>
    /// A Bullet body moved by the arrow keys and recorded each world step, its eased proxy, and the
    /// step controller, simulating, with its "Sim Frame" text.
    /// </summary>
    private static void PhysicsScene()
    {
        GameObject physics = Obj("Physics");
        Add<BulletPhysicsWorld>(physics);
        TextMeshProUGUI simTime = Add<TextMeshProUGUI>(Obj("SimFrame", Obj("Canvas").transform));
        Add<PhysicsStepController>(physics, p => { p.simTime = simTime; p.simulate = true; });
        GameObject body = Obj("Body");
        Add<BRigidBody>(body);
        Add<RigidbodyRewind>(body);
        Add<KeyboardControl>(body, k => k.forceScale = 600);
        GameObject visual = Obj("BodyVisual");
        Add<PhysicsProxy>(body, p => { p.target = visual; p.lerpSpeed = 10; });
    }

    /// <summary>
    /// The orbit camera, read from Rewired player 0's right stick.
    /// </summary>
    private static void CameraScene()
    {
        Add<CamearOrbitTest>(Obj("OrbitCamera"), c => { c.cameraDistance = new Vector2(2, 10); c.orbitSpeed = 0.05f; c.aboveSpeed = 1; c.upOffset = 2; });
    }

    /// <summary>
    /// A label for the punch action on the X button.
    /// </summary>
    private static void ButtonLabelScene()
    {
        GameObject label = Obj("PunchLabel", Obj("Canvas").transform);
        Add<TextMeshProUGUI>(label);
        Add<SetLocalizedText>(label);
        Add<ButtonLabel>(label, b => { b.action = RulesActions.PUNCH; b.button = RulesButtons.X; });
    }
}
