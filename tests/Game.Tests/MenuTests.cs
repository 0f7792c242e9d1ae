/*
 * Drives the character setup menu through host commands and checks what joining, readying, the
 * game setup popup and the loot box leave in the player slots and loaded scenes. Each test starts
 * a fresh menu through Menu, which waits 0.3 seconds so the panels take input. Stick pushes each
 * end with the pause the panels' input delay needs. Slot reads PlayerManager's slot directly, so
 * asserts see the state the next scene receives.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    private static CharacterSetupGame Menu()
    {
        TestHelpers.Start("menu", "wait 0.3");
        return (CharacterSetupGame)GameManagerBase.instance;
    }

    private static PlayerSlot Slot(int i) { return PlayerManager.instance.players[i]; }

    [Fact]
    public void JoinedPlayersReadyUpAndTheChosenGameLoads()
    {
        CharacterSetupGame menu = Menu();
        // Pressing A on an unjoined panel joins it, and the panel shows a name drawn from the
        // random name list.
        TestHelpers.Run("press 1 A", "wait 0.3");
        Assert.True(menu.uis[1].joined);
        Assert.Contains(menu.uis[1].playerName.GetRawString(), PlayerManager.instance.randomNames);
        // After three downward pushes A readies the slot, and B takes the ready back.
        Stick.Down(1, 3);
        TestHelpers.Run("press 1 A", "wait 0.3");
        Assert.True(Slot(1).isReady);
        TestHelpers.Run("press 1 B", "wait 0.3");
        Assert.False(Slot(1).isReady);
        // The 5.2 second wait lets the next scene load. The unjoined slot 0 is then an enabled AI
        // whose colour differs from player 1's.
        TestHelpers.Run("press 1 A", "wait 5.2");
        Assert.Equal(2, Scenes.Loaded.Count);
        Assert.False(Slot(1).isAI);
        Assert.Equal(menu.uis[1].playerName.GetRawString(), Slot(1).playerName);
        Assert.True(Slot(0).isAI && Slot(0).isEnabled);
        Assert.NotEqual(Slot(0).playerColorIndex, Slot(1).playerColorIndex);
    }

    [Fact]
    public void BOnAnUnjoinedPanelGoesBackToTheMenu()
    {
        Menu();
        TestHelpers.Run("press 2 B", "wait 0.1");
        // B on a panel nobody joined reloads the menu, so the menu scene appears twice.
        Assert.Equal(new[] { "menu", "menu" }, Scenes.Loaded);
    }

    [Fact]
    public void ADisabledSlotMovesOffTheColourOfAPlayerWhoJoins()
    {
        Menu();
        TestHelpers.Run("press 1 A", "wait 0.3");
        Stick.Down(1);
        Stick.Right(1);
        Assert.Equal(2, Slot(1).playerColorIndex);
        // After B and A player 1 keeps colour 2, and slot 2 is expected on colour 4 rather than
        // sharing it.
        TestHelpers.Run("press 1 B", "wait 0.3", "press 1 A", "wait 0.3");
        Assert.Equal(2, Slot(1).playerColorIndex);
        Assert.Equal(4, Slot(2).playerColorIndex);
    }

    [Fact]
    public void ConfirmingThePopupSetsFourPlayersAndAppliesTheSingleGame()
    {
        CharacterSetupGame menu = Menu();
        GameSetupPopupMainMenu popup = Object.FindObjectOfType<GameSetupPopupMainMenu>();
        // Holding X for 0.6 seconds, not a short press, opens the popup.
        TestHelpers.Run("hold 3 X", "wait 0.6", "release 3 X", "wait 0.1");
        Assert.True(popup.visible);
        Stick.Right(3, 2);
        Stick.Down(3);
        Stick.Right(3);
        Assert.Equal(2, popup.gameMode);
        Assert.Equal(1, popup.gameToPlay);
        // Two upward pushes reach the confirm row. A then writes four players, ten rounds, game 1
        // and an 8000 point target.
        Stick.Up(3, 2);
        TestHelpers.Run("press 3 A", "wait 0.1");
        Assert.False(popup.visible);
        Assert.Equal(4, PlayerManager.instance.networkData.state.totalPlayers);
        Assert.Equal(1, menu.minigameToPlay);
        Assert.Equal(10, PlayerManager.instance.networkData.state.numRounds);
        Assert.Equal(1, GamesManager.instance.nextGame);
        Assert.Equal(8000, GamesManager.instance.scoreNeeded);
        TestHelpers.Run("press 0 A", "wait 0.3");
        Stick.Down(0, 3);
        TestHelpers.Run("press 0 A", "wait 5.2");
        Assert.Equal(GamesManager.instance.games[1].sceneName, Scenes.Loaded[1]);
    }

    [Fact]
    public void ALootBoxClosesWithAAndThePanelsTakeInputAgain()
    {
        Menu();
        TestHelpers.Run("press 0 A", "wait 0.3");
        Stick.Up(0);
        TestHelpers.Run("press 0 A", "wait 0.6");
        Assert.True(ProgressionManager.instance.openingLootBox);
        TestHelpers.Run("press 0 A", "wait 0.3", "press 0 A", "wait 0.3");
        Assert.False(ProgressionManager.instance.openingLootBox);
        Assert.True(Slot(0).isReady);
    }
}
