/*
 * Plays the skeeball minigame with host commands and checks goal scoring, respawns, the start
 * condition, Bullet physics stepping with rewind snapshots, explosions and AI steering. Game
 * starts the scene without a wait, so each test waits before it reads the balls.
 */
using BulletUnity;
using UnityEngine;
using Xunit;

public class SkeeballTests
{
    private static GameManager_Skeeball Game()
    {
        TestHelpers.Start("skeeball");
        return (GameManager_Skeeball)GameManagerBase.instance;
    }

    [Fact]
    public void BallsInTheGoalsScoreAndGoBackToTheirSpawn()
    {
        GameManager_Skeeball gm = Game();
        TestHelpers.Run("wait 0.5");
        for (int i = 0; i < 4; i++) Assert.NotNull(Engine.Find("Ball" + i));
        // A collide command puts a ball into a goal. The test expects Goal10 to give 50 and Goal20
        // 100, and the scoring ball to return to its spawn.
        TestHelpers.Run("collide Ball0 Goal10", "collide Ball1 Goal20");
        Assert.Equal(50, gm.scores[0]);
        Assert.Equal(100, gm.scores[1]);
        Assert.Equal(gm.spawns[1].position, Engine.Find("Ball1").transform.position);
        gm.timeLimit = 1;
        TestHelpers.Run("wait 0.6");
        Assert.Equal(new[] { "skeeball", "score" }, Scenes.Loaded);
        Assert.Equal(100, PlayerManager.instance.players[1].gameScore);
    }

    [Fact]
    public void BallsStayPutBeforeTheStartAndAfterItTheWorldStepsEachFixedStep()
    {
        GameManager_Skeeball gm = Game();
        bool started = false;
        // Swapping condition for a local flag holds the start. Until the flag turns true, the ball
        // stays on its spawn despite the stick, and the world has not stepped.
        gm.condition = () => started;
        TestHelpers.Run("stick 0 Left Stick Y 1", "wait 0.5");
        Assert.Equal(gm.spawns[0].position, Engine.Find("Ball0").transform.position);
        Assert.Equal(0, BulletPhysicsWorld.instance.simulationFrame);
        started = true;
        TestHelpers.Run("wait 0.5");
        int frames = BulletPhysicsWorld.instance.simulationFrame;
        // Each world step adds one rewind snapshot. The ball moved only along z, so the last
        // snapshot keeps the spawn's x.
        Assert.InRange(frames, 28, 30);
        Assert.Equal(frames, TestHelpers.Get<RigidbodyRewind>("Ball0").snapshots.Count);
        Assert.Equal(gm.spawns[0].position.x, TestHelpers.Get<RigidbodyRewind>("Ball0").snapshots[frames - 1].Position.x);
        Assert.True(Engine.Find("Ball0").transform.position.z > Engine.Find("Ball3").transform.position.z);
    }

    [Fact]
    public void TwoBallsCollidingSpawnAnExplosion()
    {
        Game();
        TestHelpers.Run("wait 0.1", "collide Ball0 Ball1");
        Assert.Equal(1, TestHelpers.Get<ScreenShaker>("Explosion(Clone)").intensity);
    }

    [Fact]
    public void ABallThatFallsTooFarGoesBackToItsSpawn()
    {
        GameManager_Skeeball gm = Game();
        TestHelpers.Run("wait 0.1");
        // Set to y -140, the ball is back at its spawn's x and above -1 within 0.05 seconds.
        Engine.Find("Ball0").GetComponent<BRigidBody>().SetPosition(new Vector3(0, -140, 0));
        TestHelpers.Run("wait 0.05");
        Assert.Equal(gm.spawns[0].position.x, Engine.Find("Ball0").transform.position.x);
        Assert.True(Engine.Find("Ball0").transform.position.y > -1);
    }

    [Fact]
    public void AiBallsSteerTowardAGoal()
    {
        GameManager_Skeeball gm = Game();
        // At aiDifficulty 3 the AI ball targets one of the goals and pushes forward by more than
        // 0.5.
        PlayerManager.instance.aiDifficulty = 3;
        TestHelpers.Run("wait 0.2");
        Assert.Contains(AI.instance.targets[3], gm.goals);
        Assert.True(TestHelpers.Get<ControllerPlayer>("Ball3")._movement.z > 0.5f);
    }
}
