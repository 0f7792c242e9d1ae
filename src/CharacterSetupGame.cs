using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single-player lobby: one setup panel per local controller. When every joined player is ready
/// the countdown runs and the chosen mode's first game loads.
/// </summary>
public class CharacterSetupGame : GameManagerBase
{
    public GameObject uiPrefab;
    public List<Transform> uiPositions = new List<Transform>();
    public List<PlayerSetupUI> uis = new List<PlayerSetupUI>() { null, null, null, null };
    public GameSetupPopupMainMenu gameSetup;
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
        PlayerManager.instance.ResetPlayers();
        for (int i = 0; i < 4; i++)
        {
            PlayerManager.instance.localToOnline[i] = i;
            PlayerManager.instance.networkData.state.playerData[i].isAssigned = false;
            PlayerSlot slot = PlayerManager.instance.players[i];
            slot.isLocal = true;
            slot.isOnline = false;
            slot.localPlayer = i;
        }
        base.Start();
        for (int i = 0; i < 4; i++)
        {
            uis[i] = Instantiate(uiPrefab).GetComponent<PlayerSetupUI>();
            uis[i].transform.position = uiPositions[i].position;
            uis[i].Setup(i, i, true);
        }
        UpdateGameRules();
    }

    public override void Update()
    {
        base.Update();
        int joined = 0;
        int ready = 0;
        for (int i = 0; i < 4; i++)
        {
            if (PlayerManager.instance.networkData.state.playerData[i].isAssigned)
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
            PlayerManager.instance.networkData.state.totalPlayers = 4;
            PlayerManager.instance.SetupAI();
            if (GamesManager.instance.gameMode == GameMode.ADVENTURE)
            {
                GamesManager.instance.LoadAdventure();
            }
            else
            {
                GamesManager.instance.LoadNextGame();
            }
        }
    }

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
        PlayerManager.instance.networkData.state.playerData[onlineIndex].ready = true;
        PlayerManager.instance.networkData.state.playerData[onlineIndex].isAssigned = true;
    }

    public void Unready(int onlineIndex)
    {
        PlayerManager.instance.players[onlineIndex].isReady = false;
        PlayerManager.instance.networkData.state.playerData[onlineIndex].ready = false;
    }

    /// <summary>
    /// A joined panel's colour or costume changed: the slot now counts as taken.
    /// </summary>
    public void CharacterChanged(int onlineIndex)
    {
        PlayerManager.instance.networkData.state.playerData[onlineIndex].isAssigned = PlayerManager.instance.players[onlineIndex].isEnabled && !PlayerManager.instance.players[onlineIndex].isAI;
    }

    public void BackMenu()
    {
        GamesManager.instance.LoadMenuScreen();
    }
}
