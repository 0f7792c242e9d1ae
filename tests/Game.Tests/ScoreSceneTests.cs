/*
 * Puts the online score scene into chosen states and checks the count-up, ready toggling, the
 * winner screen, the tiebreaker and drinking mode. Scene starts the scene, then sets the mode, a
 * 3000 point target and each slot's totals and round points, so every test's numbers rest on that
 * target. Slots below humans become local players on their own controllers. The other slots are
 * left as the scene set them, and the tests expect those to ready without input. Passing newSaves
 * false skips TestHelpers.Start, so stats add up across runs.
 */
using UnityEngine;
using Xunit;

public class ScoreSceneTests
{
    private static PlayerSlot Slot(int i) { return PlayerManager.instance.players[i]; }

    /// <summary>
    /// A score scene started by name: controller 0 plays slot 0, the others are AI, and each slot
    /// has its total so far and this round's points. A run without new saves reads the last one's.
    /// </summary>
    private static OnlineScoreScene Scene(int[] totals, int[] round, GameMode mode = GameMode.MINIGAMES, int humans = 1, bool newSaves = true)
    {
        // Host.Start alone keeps the persistent data path and the random seed set by the previous
        // TestHelpers.Start.
        if (newSaves) TestHelpers.Start("score");
        else Host.Start("score");
        GamesManager.instance.gameMode = mode;
        GamesManager.instance.scoreNeeded = 3000;
        for (int i = 0; i < 4; i++)
        {
            // The total goes to both the slot and the networked state, so the two agree before the
            // count-up.
            Slot(i).score = PlayerManager.instance.networkData.state.scores[i] = totals[i];
            Slot(i).gameScore = round[i];
            if (i < humans)
            {
                Slot(i).isAI = false;
                Slot(i).localPlayer = i;
                PlayerManager.instance.localToOnline[i] = i;
            }
        }
        return (OnlineScoreScene)GameManagerBase.instance;
    }

    /// <summary>
    /// This reads a slot's score text, which shows four zero-padded digits such as 0500.
    /// </summary>
    private static string Wins(int i) { return TestHelpers.Get<TMPro.TextMeshProUGUI>("Wins" + i).text; }

    [Fact]
    public void PodiumsCountUpInTurnThenEveryoneReadiesAndTheNextGameLoads()
    {
        OnlineScoreScene scene = Scene(new[] { 1000, 500, 0, 0 }, new[] { 200, 100, 300, 0 });
        // Podiums count one at a time. At 3.6 seconds slot 0 is partway from 1000 to 1200 while
        // slot 1 still shows 500, and slot 0's podium height is 2 × displayed / 3000.
        TestHelpers.Run("wait 3.6");
        Assert.InRange(Slot(0).displayedScore, 1050, 1150);
        Assert.Equal("0500", Wins(1));
        Assert.Equal(2f * Slot(0).displayedScore / 3000, scene.podiums[0].transform.localScale.y, 3);
        // By now each slot shows its total plus its round points, for example 1000 + 200 = 1200.
        TestHelpers.Run("wait 3");
        Assert.Equal("1200", Wins(0));
        Assert.Equal("0600", Wins(1));
        Assert.Equal("0300", Wins(2));
        Assert.True(Slot(1).isReady);
        Assert.False(Slot(0).isReady);
        TestHelpers.Run("hold 0 A", "wait 0.6", "release 0 A", "wait 0.1");
        Assert.Equal(new[] { 1200, 600, 300, 0 }, PlayerManager.instance.networkData.state.scores);
        Assert.Equal(2, Scenes.Loaded.Count);
        Assert.Contains(Scenes.Loaded[1], new[] { "holeblocker", "rupeeruckus", "skeeball", "speedforce" });
    }

    [Fact]
    public void OnlyAHeldAButtonTogglesReady()
    {
        Scene(new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, GameMode.MINIGAMES, 2);
        // A 0.3 second hold does nothing. A 0.6 second hold toggles ready once, and holding longer
        // does not toggle it again.
        TestHelpers.Run("wait 3.2", "hold 0 A", "wait 0.3", "release 0 A", "wait 0.1");
        Assert.False(Slot(0).isReady);
        TestHelpers.Run("hold 0 A", "wait 0.6");
        Assert.True(Slot(0).isReady);
        TestHelpers.Run("wait 0.6", "release 0 A", "wait 0.1");
        Assert.True(Slot(0).isReady);
        TestHelpers.Run("hold 0 A", "wait 0.6", "release 0 A");
        Assert.False(Slot(0).isReady);
    }

    [Fact]
    public void AFullGameWinnerIsCrownedAndAInSinglePlayerLeavesToTheMenu()
    {
        // 2900 + 300 = 3200 passes the 3000 target, so slot 0 wins, and one game played and won is
        // recorded.
        Scene(new[] { 2900, 1000, 0, 0 }, new[] { 300, 0, 0, 0 }, GameMode.MULTIGAME);
        NetworkManager.instance.isSinglePlayer = true;
        Slot(0).playerName = "Zed";
        TestHelpers.Run("wait 7");
        Assert.Equal("Zed", TestHelpers.Get<TMPro.TextMeshProUGUI>("WinnerName").text);
        Assert.Equal(Slot(0).playerColor, TestHelpers.Get<TMPro.TextMeshProUGUI>("WinnerName").color);
        Assert.Equal(1, StatsManager.instance.GamesWon);
        Assert.Equal(1, StatsManager.instance.GamesPlayed);
        TestHelpers.Run("press 0 A", "wait 0.1");
        Assert.Equal(new[] { "score", "menu" }, Scenes.Loaded);
    }

    [Fact]
    public void ASingleGameCrownsTheSlotAtTheTargetAndStatsAddUpOverRuns()
    {
        // Run 1 starts with new saves and run 2 reuses them. GamesWon therefore reaches 2 on the
        // second run, with slot 1 at 2900 + 300 = 3200.
        for (int run = 1; run <= 2; run++)
        {
            Scene(new[] { 1000, 2900, 0, 0 }, new[] { 0, 300, 0, 0 }, GameMode.SINGLEGAME, 2, run == 1);
            Slot(1).playerName = "Ann";
            TestHelpers.Run("wait 7");
            Assert.Equal("Ann", TestHelpers.Get<TMPro.TextMeshProUGUI>("WinnerName").text);
            Assert.Equal(run, StatsManager.instance.GamesWon);
        }
    }

    [Fact]
    public void EqualTopScoresShowTheTiebreakerAndPlayGoesOn()
    {
        // 2900 + 200 and 2800 + 300 both make 3100. No game is counted, and the next game still
        // loads.
        Scene(new[] { 2900, 2800, 0, 0 }, new[] { 200, 300, 0, 0 }, GameMode.MULTIGAME);
        TestHelpers.Run("wait 7");
        Assert.NotNull(GameObject.Find("Tiebreaker"));
        Assert.Equal(0, StatsManager.instance.GamesPlayed);
        TestHelpers.Run("hold 0 A", "wait 0.6", "release 0 A", "wait 0.1");
        Assert.Equal(2, Scenes.Loaded.Count);
    }

    [Fact]
    public void InHydrationModeTheLowestHumanDrinksAndConfirmsWithA()
    {
        // With drinking on, slot 1 has the lower round score of the two humans (50), so only it
        // drinks. The AI slots at 0 do not drink.
        OnlineScoreScene scene = Scene(new[] { 0, 0, 0, 0 }, new[] { 100, 50, 0, 0 }, GameMode.MINIGAMES, 2);
        PlayerManager.instance.networkData.state.drinkingGame = 1;
        Slot(1).playerName = "Ann";
        TestHelpers.Run("wait 7");
        Assert.Equal(new[] { false, true, false, false }, scene.doDrink);
        Assert.Equal("Ann", TestHelpers.Get<TMPro.TextMeshProUGUI>("DrinkName").text);
        // Player 0's A leaves slot 1's drink open; only player 1's own A closes it.
        TestHelpers.Run("press 0 A", "wait 0.5");
        Assert.True(scene.doDrink[1]);
        TestHelpers.Run("press 1 A", "wait 0.1");
        Assert.False(scene.doDrink[1]);
        Assert.Null(GameObject.Find("Drink(Clone)"));
        Assert.False(StatsManager.instance.PlayerOneDrankAll);
        TestHelpers.Run("hold 0 A", "hold 1 A", "wait 0.6");
        Assert.Equal(2, Scenes.Loaded.Count);
    }

    [Fact]
    public void TiedHumansAllDrinkOneAfterAnother()
    {
        // Tied at 50, both humans drink in turn. Slot 1's A does nothing until slot 0 has
        // confirmed, and then it clears slot 1.
        OnlineScoreScene scene = Scene(new[] { 0, 0, 0, 0 }, new[] { 50, 50, 0, 0 }, GameMode.MINIGAMES, 2);
        PlayerManager.instance.networkData.state.drinkingGame = 1;
        TestHelpers.Run("wait 7");
        Assert.False(scene.allDrink);
        Assert.Equal(new[] { true, true, false, false }, scene.doDrink);
        TestHelpers.Run("press 1 A", "wait 0.1");
        Assert.True(scene.doDrink[1]);
        TestHelpers.Run("press 0 A", "wait 0.5", "press 1 A", "wait 0.5");
        Assert.Equal(new[] { false, false, false, false }, scene.doDrink);
    }
}
