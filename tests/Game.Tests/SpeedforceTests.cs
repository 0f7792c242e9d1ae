/*
 * Runs the speedforce minigame: stick input steers racer 0, another player's trail kills, and AI
 * racers change direction at random. Game starts the scene without a wait, so each test waits 0.1
 * seconds before steering.
 */
using UnityEngine;
using Xunit;

public class SpeedforceTests
{
    private static GameManager_Speedforce Game()
    {
        TestHelpers.Start("speedforce");
        return (GameManager_Speedforce)GameManagerBase.instance;
    }

    [Fact]
    public void TheStickSteersRacerZeroAndAnotherPlayersTrailKills()
    {
        GameManager_Speedforce gm = Game();
        Transform racer = Engine.Find("Racer0").transform;
        TestHelpers.Run("wait 0.1", "stick 0 Left Stick X 1", "wait 0.5");
        Assert.True(racer.position.x > -6 + 1);
        // Racer1 touching Trail0 dies, while racer 0 touching the same trail lives.
        TestHelpers.Run("trigger Racer1 Trail0", "trigger Racer0 Trail0");
        Assert.True(TestHelpers.Get<PhysicalCharacterController>("Racer1").dead);
        Assert.False(TestHelpers.Get<PhysicalCharacterController>("Racer0").dead);
        gm.timeLimit = 1;
        TestHelpers.Run("wait 1");
        Assert.Equal(new[] { "speedforce", "score" }, Scenes.Loaded);
    }

    [Fact]
    public void TheDominantStickAxisPastTheDeadZoneTurns()
    {
        Game();
        ControllerAI ai = TestHelpers.Get<ControllerAI>("Racer0");
        // Y -0.6 beats X 0.3, so the racer heads back. Then 0.1/0.2 sits in the dead zone and an
        // even 0.5/-0.5 changes nothing. Finally X -0.6 over Y 0.3 turns it left.
        TestHelpers.Run("wait 0.1", "stick 0 Left Stick Y -0.6", "stick 0 Left Stick X 0.3", "wait 0.1");
        Assert.Equal(Vector3.back, ai.moveDir);
        TestHelpers.Run("stick 0 Left Stick Y 0.1", "stick 0 Left Stick X 0.2", "wait 0.1");
        Assert.Equal(Vector3.back, ai.moveDir);
        TestHelpers.Run("stick 0 Left Stick Y 0.5", "stick 0 Left Stick X -0.5", "wait 0.1");
        Assert.Equal(Vector3.back, ai.moveDir);
        TestHelpers.Run("stick 0 Left Stick Y 0.3", "stick 0 Left Stick X -0.6", "wait 0.1");
        Assert.Equal(Vector3.left, ai.moveDir);
    }

    [Fact]
    public void AiRacersChangeDirectionAtRandom()
    {
        Game();
        ControllerAI ai = TestHelpers.Get<ControllerAI>("Racer2");
        System.Collections.Generic.HashSet<Vector3> seen = new System.Collections.Generic.HashSet<Vector3>();
        // Forty half-second samples must show at least two directions, and the seeded Random keeps
        // the result repeatable.
        for (int i = 0; i < 40; i++)
        {
            TestHelpers.Run("wait 0.5");
            seen.Add(ai.moveDir);
        }
        Assert.True(seen.Count >= 2);
    }
}
