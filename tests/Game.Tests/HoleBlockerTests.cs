using System.Linq;
using UnityEngine;
using Xunit;

public class HoleBlockerTests
{
    private static GameManager_HoleBlocker Game()
    {
        TestHelpers.Start("holeblocker");
        return (GameManager_HoleBlocker)GameManagerBase.instance;
    }

    private static int LitHole(GameManager_HoleBlocker gm)
    {
        return gm.holesActive.IndexOf(true);
    }

    [Fact]
    public void ABallInALitHoleScoresUntilTimeIsUpAndTheScoreSceneLoads()
    {
        GameManager_HoleBlocker gm = Game();
        TestHelpers.Run("wait 1.1");
        int lit = LitHole(gm);
        TestHelpers.Run("trigger Ball0 Goal" + lit, "wait 0.1");
        Assert.Equal(200, gm.scores[0]);
        Assert.Equal("200", TestHelpers.Get<TMPro.TextMeshProUGUI>("Score0").text);
        Assert.Equal("+200", TestHelpers.Get<TMPro.TextMeshProUGUI>("Popup").text);
        Assert.False(gm.holesActive[lit]);
        gm.timeLimit = 2;
        TestHelpers.Run("wait 1");
        Assert.Equal(new[] { "holeblocker", "score" }, Scenes.Loaded);
        Assert.Equal(200, PlayerManager.instance.players[0].gameScore);
    }

    [Fact]
    public void HolesLightOnTheirTimerAndAnUnlitHoleScoresNothing()
    {
        GameManager_HoleBlocker gm = Game();
        TestHelpers.Run("wait 0.9");
        Assert.Equal(-1, LitHole(gm));
        TestHelpers.Run("wait 0.2");
        int lit = LitHole(gm);
        int unlit = (lit + 1) % 4;
        TestHelpers.Run("trigger Ball0 Goal" + unlit);
        Assert.Equal(0, gm.scores[0]);
        TestHelpers.Run("wait 3");
        Assert.Equal(2, gm.holesActive.Count(a => a));
    }

    [Fact]
    public void AScoredHoleCoolsDownForASecondAndScoresStopAtAThousand()
    {
        GameManager_HoleBlocker gm = Game();
        TestHelpers.Run("wait 1.1");
        int lit = LitHole(gm);
        GameObject goal = Engine.Find("Goal" + lit);
        for (int i = 0; i < 6; i++)
        {
            gm.ProcessTriggerEnter(goal, TestHelpers.Get<Collider>("Ball2"), "Goal");
        }
        Assert.Equal(1000, gm.scores[2]);
        for (int i = 0; i < 4; i++)
        {
            if (i != lit) gm.holesTimers[i] = 1000;
        }
        gm.ChooseRandomHole();
        Assert.False(gm.holesActive[lit]);
        TestHelpers.Run("wait 1.1");
        gm.ChooseRandomHole();
        Assert.True(gm.holesActive[lit]);
    }

    [Fact]
    public void TheStickPushesBallZeroAndADashesOncePerCharge()
    {
        Game();
        Rigidbody ball = TestHelpers.Get<Rigidbody>("Ball0");
        TestHelpers.Run("wait 1.1", "stick 0 Left Stick X 1", "wait 0.1");
        float pushed = ball.velocity.x;
        Assert.True(pushed > 0);
        TestHelpers.Run("press 0 A");
        float dashed = ball.velocity.x;
        Assert.True(dashed > pushed + 3);
        TestHelpers.Run("press 0 A");
        Assert.True(ball.velocity.x < dashed + 1);
    }

    [Fact]
    public void AiBallsHeadForTheLitHole()
    {
        GameManager_HoleBlocker gm = Game();
        TestHelpers.Run("wait 1.1");
        Vector3 hole = gm.holes[LitHole(gm)].transform.position;
        Transform ai = Engine.Find("Ball1").transform;
        float before = Vector3.Distance(ai.position, hole);
        TestHelpers.Run("wait 1");
        Assert.True(Vector3.Distance(ai.position, hole) < before - 1);
    }

    [Fact]
    public void TwoBallsCollidingSpawnAnExplosion()
    {
        Game();
        TestHelpers.Run("collide Ball0 Ball1");
        Assert.Equal(1, TestHelpers.Get<ScreenShaker>("Explosion(Clone)").intensity);
    }

    [Fact]
    public void GameOverLoadsTheScoreSceneOnce()
    {
        GameManager_HoleBlocker gm = Game();
        gm.GameOver(new System.Collections.Generic.List<int>() { 1, 2, 3, 4 });
        gm.GameOver(new System.Collections.Generic.List<int>() { 9, 9, 9, 9 });
        TestHelpers.Run("wait 0.1");
        Assert.Equal(new[] { "holeblocker", "score" }, Scenes.Loaded);
        Assert.Equal(4, PlayerManager.instance.players[3].gameScore);
    }
}
