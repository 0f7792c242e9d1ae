/*
 * Plays the rupee ruckus minigame through host commands: trigger puts an object into a goober's
 * action volume, X swings, and asserts read shrubs, scores, ragdolls and loaded scenes. Game
 * starts the scene and waits 0.1 seconds, and ShrubWith picks shrubs with or without a gem by
 * their value. TestHelpers.Start seeds UnityEngine.Random with 1, so random draws in the scene
 * repeat from run to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RupeeRuckusTests
{
    private static GameManager_RupeeRuckus Game()
    {
        TestHelpers.Start("rupeeruckus", "wait 0.1");
        return (GameManager_RupeeRuckus)GameManagerBase.instance;
    }

    private static Shrub ShrubWith(GameManager_RupeeRuckus gm, bool gem, int skip = 0)
    {
        // With gem true this picks a shrub with a positive value. Skip passes over earlier
        // matches, and First throws if no match is left.
        return gm.shrubList.Where(s => (s.value > 0) == gem).Skip(skip).First();
    }

    [Fact]
    public void ASwingCutsTheShrubInReachHalfASecondLaterAndItsGemScores()
    {
        GameManager_RupeeRuckus gm = Game();
        Assert.Equal(45, gm.shrubList.Count(s => s.value == 50));
        Shrub shrub = ShrubWith(gm, true);
        // The cut lands between 0.4 and 0.6 seconds after the press, and the shrub's 50 goes to
        // slot 0.
        TestHelpers.Run("trigger ActionVolume0 " + shrub.name, "press 0 X", "wait 0.4");
        Assert.False(shrub.cut);
        TestHelpers.Run("wait 0.2");
        Assert.True(shrub.cut);
        Assert.Equal(50, gm.scores[0]);
        Assert.Equal(shrub.transform.position + Vector3.up, Engine.Find("Rupee(Clone)").transform.position);
        // Cutting the time limit to 1 second ends the round within the next 0.5 seconds. Slot 0's
        // score is carried into its gameScore for the score scene.
        gm.timeLimit = 1;
        TestHelpers.Run("wait 0.5");
        Assert.Equal(new[] { "rupeeruckus", "score" }, Scenes.Loaded);
        Assert.Equal(50, PlayerManager.instance.players[0].gameScore);
    }

    [Fact]
    public void OnlyTheNearestUncutShrubIsCutAndAnEmptyOneGivesNothing()
    {
        GameManager_RupeeRuckus gm = Game();
        Shrub empty = ShrubWith(gm, false);
        Shrub far = ShrubWith(gm, true);
        // Standing Goober0 on the empty shrub makes it the nearer of the two in reach. The first
        // swing cuts it for no score and spawns no rupee, and the second swing reaches the gem
        // shrub.
        Engine.Find("Goober0").transform.position = empty.transform.position;
        TestHelpers.Run("trigger ActionVolume0 " + far.name, "trigger ActionVolume0 " + empty.name, "press 0 X", "wait 0.6");
        Assert.True(empty.cut);
        Assert.False(far.cut);
        Assert.Equal(0, gm.scores[0]);
        Assert.Null(Engine.Find("Rupee(Clone)"));
        TestHelpers.Run("press 0 X", "wait 0.6");
        Assert.True(far.cut);
    }

    [Fact]
    public void AGooberInReachIsKnockedOverAlongTheGroundAndOutOfReachStaysUp()
    {
        GameManager_RupeeRuckus gm = Game();
        NetworkedGooberController knocked = TestHelpers.Get<NetworkedGooberController>("Goober0");
        float height = knocked.transform.position.y;
        // Goober2 swings at Goober0 while it is in Goober2's volume. The knocked goober keeps its
        // height while down and is up again 2.6 seconds after the trigger.
        TestHelpers.Run("trigger ActionVolume2 Goober0", "wait 0.6", "untrigger ActionVolume2 Goober0");
        Assert.True(knocked.ragdolling);
        TestHelpers.Run("wait 0.5");
        Assert.Equal(height, knocked.transform.position.y);
        TestHelpers.Run("wait 1.5");
        Assert.False(knocked.ragdolling);
        Shrub shrub = ShrubWith(gm, true);
        TestHelpers.Run("trigger ActionVolume0 " + shrub.name, "press 0 X", "wait 0.6");
        Assert.False(knocked.ragdolling);
        Assert.True(shrub.cut);
    }

    [Fact]
    public void ARandomAlivePlayerIsOneWhoPlaysAndStandsUp()
    {
        // With no wait, the knock lands while slot 3 is disabled and slot 0 is down. Each of ten
        // draws must return 1 or 2.
        TestHelpers.Start("rupeeruckus");
        PlayerManager.instance.players[3].isEnabled = false;
        TestHelpers.Run("trigger ActionVolume2 Goober0", "wait 0.6");
        GameManager_RupeeRuckus gm = (GameManager_RupeeRuckus)GameManagerBase.instance;
        for (int n = 0; n < 10; n++) Assert.Contains(gm.GetRandomAlivePlayer(), new[] { 1, 2 });
    }

    [Fact]
    public void AiGoobersWalkToAShrubAndSwingEveryHalfSecond()
    {
        GameManager_RupeeRuckus gm = Game();
        Transform ai = Engine.Find("Goober2").transform;
        Transform target = AI.instance.targets[2];
        float before = Vector3.Distance(ai.position, target.position);
        TestHelpers.Run("wait 0.5");
        // Within half a second the AI goober closes more than 0.5 units on its target. It then
        // cuts a shrub in its volume with no button press.
        Assert.True(Vector3.Distance(ai.position, target.position) < before - 0.5f);
        Shrub shrub = ShrubWith(gm, true);
        TestHelpers.Run("trigger ActionVolume2 " + shrub.name, "wait 0.6");
        Assert.True(shrub.cut);
        Assert.Equal(50, gm.scores[2]);
    }
}
