/*
 * Checks small scenes one at a time: the behaviour tree AI, keyboard input stored per simulation
 * frame, physics step recording and rewind, the physics proxy, the orbit camera and button labels.
 * Each test starts its scene fresh and reads components by object name.
 */
using BulletUnity;
using UnityEngine;
using Xunit;

public class SmallJobTests
{
    [Fact]
    public void TheBehaviourTreeMovesAndJumpsTheCharacter()
    {
        TestHelpers.Start("ai", "wait 0.05");
        Transform character = Engine.Find("AICharacter").transform;
        float highest = 0;
        // Sampling every 0.05 seconds catches the jump's peak height, which a single read at the
        // end would miss.
        for (int i = 0; i < 20; i++)
        {
            TestHelpers.Run("wait 0.05");
            highest = Mathf.Max(highest, character.position.y);
        }
        Assert.True(character.position.x > 3);
        Assert.True(highest > 0.5f);
    }

    [Fact]
    public void TheAiActionFlagsAreReadOnce()
    {
        TestHelpers.Start("ai");
        BehaviorControllerAI ai = TestHelpers.Get<BehaviorControllerAI>("AICharacter");
        ai.getPunch = true;
        // The flag is cleared by its first read, so the second read returns false.
        Assert.True(ai.GetPunch(false));
        Assert.False(ai.GetPunch(false));
    }

    [Fact]
    public void ArrowKeysAreStoredByFrameSentAndPushTheBody()
    {
        TestHelpers.Start("physics");
        KeyboardControl keys = TestHelpers.Get<KeyboardControl>("Body");
        // In 0.05 seconds five frames are stored under keys 0 to 4. Up lands on frame 0 and Left
        // on frame 1, and frame 2 holds no sideways push.
        TestHelpers.Run("key UpArrow", "key LeftArrow", "wait 0.05");
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, keys.inputs[0].Keys);
        Assert.Equal(1, keys.inputs[0][0].movement.y);
        Assert.Equal(-1, keys.inputs[0][1].movement.x);
        Assert.Equal(0, keys.inputs[0][2].movement.x);
        // Positive movement.y shows up as positive z velocity, and negative movement.x as negative
        // x velocity.
        Assert.True(TestHelpers.Get<BRigidBody>("Body").velocity.z > 0);
        Assert.True(TestHelpers.Get<BRigidBody>("Body").velocity.x < 0);
        Assert.Equal("Sim Frame: 5", TestHelpers.Get<TMPro.TextMeshProUGUI>("SimFrame").text);
    }

    [Fact]
    public void WhileSimulatingEachWorldStepRecordsTheBodyAndARecordedFrameCanBePutBack()
    {
        TestHelpers.Start("physics", "wait 0.02");
        // With simulate off the world stays at frame 1. SimulationStarted(0) then lets steps
        // record again.
        PhysicsStepController.instance.simulate = false;
        TestHelpers.Run("wait 0.05");
        Assert.Equal(1, BulletPhysicsWorld.instance.simulationFrame);
        PhysicsStepController.instance.SimulationStarted(0);
        BRigidBody body = TestHelpers.Get<BRigidBody>("Body");
        body.velocity = new Vector3(6, 0, 0);
        TestHelpers.Run("wait 0.05");
        Vector3 atFrame1 = TestHelpers.Get<RigidbodyRewind>("Body").snapshots[1].Position;
        TestHelpers.Run("wait 0.5");
        // ResetStateTo(1) puts the body back exactly where snapshot 1 had it. The frame count read
        // afterwards is 34.
        TestHelpers.Get<RigidbodyRewind>("Body").ResetStateTo(1);
        Assert.Equal(atFrame1, body.transform.position);
        Assert.Equal(34, BulletPhysicsWorld.instance.simulationFrame);
    }

    [Fact]
    public void TheProxyEasesItsTargetAndSnapsOnSetPosition()
    {
        TestHelpers.Start("physics", "wait 0.02");
        TestHelpers.Get<BRigidBody>("Body").SetPosition(new Vector3(10, 0, 0));
        TestHelpers.Run("wait 0.02");
        float eased = Engine.Find("BodyVisual").transform.position.x;
        // After one 0.02 second wait the visual has moved only part of the way to x 10.
        // SetPosition on the proxy snaps it there.
        Assert.InRange(eased, 0.1f, 9);
        TestHelpers.Get<PhysicsProxy>("Body").SetPosition();
        Assert.Equal(10, Engine.Find("BodyVisual").transform.position.x);
    }

    [Fact]
    public void TheRightStickOrbitsAndRaisesTheCameraAndSpaceResetsTheAngle()
    {
        TestHelpers.Start("camera");
        CamearOrbitTest cam = TestHelpers.Get<CamearOrbitTest>("OrbitCamera");
        TestHelpers.Run("stick 0 Right Stick X 0.5", "stick 0 Right Stick Y 1", "wait 0.5");
        // With stick X at 0.5 for 0.5 seconds, the angle ends at -0.5 × 0.05 × 30 = -0.75.
        // upOffset reads 6 here and reaches 10 within a second after X is released.
        Assert.Equal(-0.5f * 0.05f * 30, cam.percentAroundCircle, 3);
        Assert.Equal(0.5f, cam.percentAbove, 2);
        Assert.Equal(6, cam.upOffset, 1);
        TestHelpers.Run("stick 0 Right Stick X 0", "wait 1");
        Assert.Equal(10, cam.upOffset, 3);
        TestHelpers.Run("key Space");
        Assert.Equal(0, cam.percentAroundCircle);
    }

    [Fact]
    public void AButtonLabelShowsItsActionBehindTheButtonAndFollowsTheLabelSet()
    {
        TestHelpers.Start("buttonlabel", "wait 0.05");
        TMPro.TextMeshProUGUI text = TestHelpers.Get<TMPro.TextMeshProUGUI>("PunchLabel");
        Assert.Equal("<sprite name=\"X\"> Punch", text.text);
        // Changing the button alone leaves the X sprite. Only label display 1 makes the label show
        // B.
        TestHelpers.Get<ButtonLabel>("PunchLabel").button = RulesButtons.B;
        TestHelpers.Run("wait 0.05");
        Assert.Equal("<sprite name=\"X\"> Punch", text.text);
        OptionsManager.instance.currentLabelDisplay = 1;
        TestHelpers.Run("wait 0.05");
        Assert.Equal("<sprite name=\"B\"> Punch", text.text);
    }
}
