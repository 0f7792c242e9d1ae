using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single-player lobby: a goober and a setup panel for each of the four local controllers. A
/// joins a panel; when every joined player is ready the countdown runs, the panels are applied to
/// the slots, the free slots become AI, and the chosen mode's first game loads.
/// </summary>
public class CharacterSetupGame : GameManagerBase
{
    public GameObject uiPrefab;
    public List<Transform> uiPositions = new List<Transform>();
    public List<PlayerSetupUI> uis = new List<PlayerSetupUI>() { null, null, null, null };
    public GameSetupPopupMainMenu gameSetup;
    public bool setupVisibleLastFrame;
    /// <summary>
    /// A minigame index in SINGLEGAME, the island in ADVENTURE.
    /// </summary>
    public int minigameToPlay;
    public int numGames = 8;
    public float readyTimer = 5.0f;

    public override void Start()
    {
        NetworkManager.instance.isSinglePlayer = true;
        GamesManager.instance.online = false;
        GamesManager.instance.numGamesPlayed = 0;
        StatsManager.instance.ResetGameStats();
        PlayerManager.instance.ResetPlayers();
        // Every slot starts unjoined (a disabled AI) with a colour of its own.
        for (int i = 0; i < 4; i++)
        {
            PlayerManager.instance.localToOnline[i] = i;
            PlayerSlot slot = PlayerManager.instance.players[i];
            slot.isEnabled = false;
            slot.isAI = true;
            slot.localPlayer = i;
            slot.playerColorIndex = i;
            slot.playerColor = PlayerManager.instance.colors[i].color;
            PlayerManager.instance.networkData.state.playerData[i].isAssigned = false;
        }
        base.Start();
        for (int i = 0; i < 4; i++)
        {
            CharacterCustomization cc = new CharacterCustomization();
            cc.onlineIndex = i;
            BoltNetwork.Instantiate(BoltPrefabs.Goober, cc, spawns[i].position, spawns[i].rotation);
        }
        UpdateGameRules();
    }

    public override void SetupPlayer(int onlineIndex)
    {
        base.SetupPlayer(onlineIndex);
        PlayerSetupUI ui = Instantiate(uiPrefab).GetComponent<PlayerSetupUI>();
        uis[onlineIndex] = ui;
        ui.transform.position = uiPositions[onlineIndex].position;
        ui.Setup(onlineIndex, onlineIndex);
        ui.playerColor = PlayerManager.instance.players[onlineIndex].playerColorIndex;
        CharacterChanged(onlineIndex);
    }

    public override void Update()
    {
        base.Update();
        // As in the online lobby, the panels ignore input while the setup popup is open, and
        // wait 0.2 s after it closes.
        for (int i = 0; i < 4; i++)
        {
            if (uis[i] != null)
            {
                uis[i].disabled = gameSetup.visible;
                if (setupVisibleLastFrame && !gameSetup.visible)
                {
                    uis[i].inputDelay = 0.2f;
                }
            }
        }
        setupVisibleLastFrame = gameSetup.visible;
        // As in the online lobby, an open loot box closes on A once CloseLootBox accepts.
        for (int i = 0; i < 4 && ProgressionManager.instance.openingLootBox; i++)
        {
            if (ControllerInput.instance.GetButton("A", i))
            {
                ProgressionManager.instance.CloseLootBox(null);
            }
        }
        int joined = 0;
        int ready = 0;
        for (int i = 0; i < 4; i++)
        {
            if (uis[i] != null && uis[i].joined)
            {
                joined++;
                if (PlayerManager.instance.players[i].isReady) ready++;
            }
        }
        if (joined == 0 || ready < joined)
        {
            readyTimer = 5.0f;
            return;
        }
        readyTimer -= Chronos.Timekeeper.instance.Clock("Global Time").deltaTime;
        if (readyTimer <= 0 && !TransitionManager.instance.isLoadingLevel)
        {
            for (int i = 0; i < 4; i++)
            {
                uis[i].Apply();
                PlayerManager.instance.networkData.state.playerData[i].isAssigned = uis[i].joined;
            }
            PlayerManager.instance.networkData.state.totalPlayers = 4;
            PlayerManager.instance.SetupAI();
            if (GamesManager.instance.gameMode == GameMode.ADVENTURE)
            {
                GamesManager.instance.LoadAdventure();
            }
            else if (GamesManager.instance.gameMode == GameMode.GAUNTLET)
            {
                GamesManager.instance.LoadGauntlet(0);
            }
            else
            {
                GamesManager.instance.LoadNextGame();
            }
        }
    }

    /// <summary>
    /// As in the online lobby, the mode comes from the lobby state and is applied before the
    /// games are reset and the first one chosen.
    /// </summary>
    public void UpdateGameRules()
    {
        GamesManager.instance.gameMode = (GameMode)PlayerManager.instance.networkData.state.gameMode;
        if (GamesManager.instance.gameMode == GameMode.MINIGAMES)
        {
            GamesManager.instance.scoreNeeded = numGames;
            GamesManager.instance.ToggleAllOn();
        }
        if (GamesManager.instance.gameMode == GameMode.SINGLEGAME)
        {
            GamesManager.instance.ToggleAllOff();
            GamesManager.instance.ToggleOn(minigameToPlay);
            PlayerManager.instance.networkData.state.numRounds = 10;
        }
        if (GamesManager.instance.gameMode == GameMode.ADVENTURE)
        {
            GamesManager.instance.numGames = minigameToPlay;
        }
        GamesManager.instance.ResetGames();
        GamesManager.instance.ChooseNextGame();
    }

    public void Ready(int onlineIndex)
    {
        PlayerManager.instance.players[onlineIndex].isReady = true;
    }

    public void Unready(int onlineIndex)
    {
        PlayerManager.instance.players[onlineIndex].isReady = false;
    }

    /// <summary>
    /// Shows a panel's colour and costume on its goober; a joined human's slot counts as taken.
    /// </summary>
    public void CharacterChanged(int onlineIndex)
    {
        PlayerSlot slot = PlayerManager.instance.players[onlineIndex];
        CharacterModel model = slot.player.GetComponent<NetworkedGooberController>().model;
        model.SetColor(PlayerManager.instance.colors[slot.playerColorIndex].color);
        model.ChangeCostume(onlineIndex, slot.playerCostume, false);
        PlayerManager.instance.networkData.state.playerData[onlineIndex].isAssigned = slot.isEnabled && !slot.isAI;
    }

    /// <summary>
    /// Leaves the character setup for the menu.
    /// </summary>
    public void BackMenu()
    {
        GamesManager.instance.LoadMenuScreen();
    }
}
