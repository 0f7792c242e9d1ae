using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    private static OnlineCharacterSetup Lobby()
    {
        TestHelpers.Start("lobby", "wait 1.2");
        return (OnlineCharacterSetup)GameManagerBase.instance;
    }

    private static void Ready(int controller)
    {
        Stick.Down(controller, 3);
        TestHelpers.Run("press " + controller + " A", "wait 0.3");
    }

    [Fact]
    public void EachLocalPlayerGetsAGooberAndAJoinedPanel()
    {
        OnlineCharacterSetup lobby = Lobby();
        Assert.Equal(2, lobby.localAttached);
        for (int i = 0; i < 2; i++)
        {
            Assert.NotNull(PlayerManager.instance.players[i].player.GetComponent<NetworkedGooberController>());
            Assert.True(lobby.uis[i].joined);
            Assert.True(PlayerManager.instance.networkData.state.playerData[i].isAssigned);
        }
        Assert.Null(lobby.uis[2]);
        Assert.NotEqual(PlayerManager.instance.players[0].playerColorIndex, PlayerManager.instance.players[1].playerColorIndex);
    }

    [Fact]
    public void APlayerNamesDressesAndReadiesOnTheirPanel()
    {
        OnlineCharacterSetup lobby = Lobby();
        PlayerSetupUI ui = lobby.uis[0];
        TestHelpers.Run("press 0 A", "type Zed", "press 0 A", "wait 0.3");
        Assert.False(ui.playerName.isActive);
        Assert.Equal("Zed", ui.playerName.GetRawString());
        Stick.Down(0);
        Stick.Right(0);
        Assert.Equal(2, PlayerManager.instance.players[0].playerColorIndex);
        Stick.Down(0);
        Stick.Right(0);
        Assert.Equal(1, PlayerManager.instance.players[0].playerCostume);
        Assert.Equal(1, PlayerManager.instance.players[0].player.GetComponent<CharacterModel>().currentCostumeIndex);
        Stick.Down(0);
        TestHelpers.Run("press 0 A", "wait 0.3");
        Assert.True(PlayerManager.instance.players[0].isReady);
        Assert.Equal("Zed", SaveManager.instance.GetPlayer(0).name);
        TestHelpers.Run("press 0 B", "wait 0.3");
        Assert.False(PlayerManager.instance.players[0].isReady);
    }

    [Fact]
    public void ALockedCostumeCannotBeReadied()
    {
        OnlineCharacterSetup lobby = Lobby();
        Stick.Down(0);
        Stick.Down(0);
        Stick.Left(0);
        Assert.Equal(3, lobby.uis[0].playerHat);
        Stick.Down(0);
        TestHelpers.Run("press 0 A", "wait 0.3");
        Assert.False(PlayerManager.instance.players[0].isReady);
    }

    [Fact]
    public void TheHostConfirmsWithAHeldAAndTheCountdownStartsTheFullGamesFirstMinigame()
    {
        OnlineCharacterSetup lobby = Lobby();
        PlayerManager.instance.networkData.state.gameMode = (int)GameMode.SINGLEGAME;
        lobby.UpdateGameRules();
        PlayerManager.instance.networkData.state.gameMode = (int)GameMode.MULTIGAME;
        lobby.UpdateGameRules();
        Assert.True(GamesManager.instance.games.TrueForAll(g => g.enabled));
        Ready(0);
        Assert.False(lobby.hostStartsUI.activeSelf);
        Ready(1);
        Assert.True(lobby.hostStartsUI.activeSelf);
        TestHelpers.Run("hold 1 A", "wait 0.4");
        Assert.False(PlayerManager.instance.networkData.state.everyoneReadyServer);
        TestHelpers.Run("wait 0.2", "release 1 A");
        Assert.True(PlayerManager.instance.networkData.state.everyoneReadyServer);
        TestHelpers.Run("wait 2");
        Assert.True(lobby.readyTimer < 3.1f);
        TestHelpers.Run("press 1 B", "wait 0.1");
        Assert.Equal(5, lobby.readyTimer);
        TestHelpers.Run("press 1 A", "wait 0.3");
        TestHelpers.Run("hold 0 A", "wait 0.6", "release 0 A", "wait 5.1");
        Assert.Equal(2, Scenes.Loaded.Count);
        Assert.Contains(Scenes.Loaded[1], GamesManager.instance.games.Select(g => g.sceneName));
        Assert.True(PlayerManager.instance.players[3].isAI);
    }

    [Fact]
    public void TheSetupPopupOpensOnAHeldXWrapsItsRowsAndAppliesOnConfirm()
    {
        OnlineCharacterSetup lobby = Lobby();
        GamesManager.instance.adventureEnabled = true;
        TestHelpers.Run("hold 2 X", "wait 0.6", "release 2 X", "wait 0.1");
        Assert.True(lobby.gameSetup.visible);
        Assert.True(lobby.uis[0].disabled);
        Stick.Left(2, 4);
        Assert.Equal(0, lobby.gameSetup.gameMode);
        Stick.Left(2);
        Assert.Equal(3, lobby.gameSetup.gameMode);
        Stick.Right(2, 2);
        Assert.Equal(1, lobby.gameSetup.gameMode);
        Assert.Equal(5, lobby.gameSetup.numGames);
        Assert.Equal("Minigames >", TestHelpers.Get<TMPro.TextMeshProUGUI>("SetupRight0").text);
        Stick.Up(2);
        Assert.Equal(4, lobby.gameSetup.selectedIndex);
        Stick.Up(2, 3);
        Stick.Right(2);
        Assert.Equal(6, lobby.gameSetup.numGames);
        Assert.Equal("6 >", TestHelpers.Get<TMPro.TextMeshProUGUI>("SetupRight1").text);
        TestHelpers.Run("press 2 A", "wait 0.1");
        Assert.True(lobby.gameSetup.visible);
        Assert.Equal(0, PlayerManager.instance.networkData.state.gameMode);
        Stick.Up(2, 2);
        TestHelpers.Run("press 2 A", "wait 0.3");
        Assert.False(lobby.gameSetup.visible);
        Assert.Equal(1, PlayerManager.instance.networkData.state.gameMode);
        Assert.Equal(6, PlayerManager.instance.networkData.state.numRounds);
        Assert.Equal(GameMode.MINIGAMES, GamesManager.instance.gameMode);
        Assert.Equal(8, GamesManager.instance.scoreNeeded);
    }

    [Fact]
    public void ALootBoxOpensFromItsRowAndClosesWithA()
    {
        OnlineCharacterSetup lobby = Lobby();
        Stick.Up(0);
        TestHelpers.Run("press 0 A", "wait 0.1");
        Assert.True(ProgressionManager.instance.openingLootBox);
        Assert.NotNull(lobby.lootBoxSpawned);
        Assert.True(PlayerManager.instance.isHatUnlocked(3));
        TestHelpers.Run("wait 0.5", "press 0 A", "wait 0.1");
        Assert.False(ProgressionManager.instance.openingLootBox);
        Assert.True(lobby.lootBoxSpawned == null);
        Assert.Equal(0, ProgressionManager.instance.GetCurrentLootboxes());
    }

    [Fact]
    public void TheCouchOnItsTriggerStoresTheAchievement()
    {
        Lobby();
        TestHelpers.Run("trigger Couch CouchAchievement");
        Assert.True(StatsManager.instance.SpringCleaning);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "stats.json")));
    }

    [Fact]
    public void ASavedCustomizationComesBackInTheNextLobby()
    {
        Lobby();
        TestHelpers.Run("press 1 A", "type Ann", "press 1 A", "wait 0.3");
        Stick.Down(1);
        Stick.Right(1);
        Stick.Down(1);
        Stick.Right(1, 2);
        Stick.Down(1);
        TestHelpers.Run("press 1 A", "wait 0.3");
        Host.Start("lobby");
        TestHelpers.Run("wait 1.2");
        PlayerSlot slot = PlayerManager.instance.players[1];
        Assert.Equal("Ann", slot.playerName);
        Assert.Equal(2, slot.playerColorIndex);
        Assert.Equal(2, slot.playerCostume);
    }
}
