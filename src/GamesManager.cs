using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game mode, the minigame and island lists, the loads between scenes and the host info.
/// </summary>
public class GamesManager : MonoBehaviour
{
    public static GamesManager instance;

    public GameMode gameMode;
    public bool adventureEnabled;
    public List<GameEntry> games = new List<GameEntry>()
    {
        new GameEntry("MG_HOLEBLOCKER", "holeblocker"),
        new GameEntry("MG_RUPEERUCKUS", "rupeeruckus"),
        new GameEntry("MG_SKEEBALL", "skeeball"),
        new GameEntry("MG_SPEEDFORCE", "speedforce")
    };
    public List<GameEntry> islands = new List<GameEntry>()
    {
        new GameEntry("ISL_1", "island1"),
        new GameEntry("ISL_2", "island2")
    };
    public string scoreScene = "score";
    public string menuScene = "menu";
    public string lobbyScene = "lobby";
    public string gauntletScene = "gauntlet";

    /// <summary>
    /// The host's flag for the published host info; unrelated to GameManagerBase.gameStarted.
    /// </summary>
    public bool gameStarted;
    public bool online;
    public int numGames;
    public int numGamesPlayed;
    public int scoreNeeded = 3000;
    public int nextGame = -1;
    public int lastGame = -1;
    public int randomSeed;

    void Awake()
    {
        instance = this;
    }

    public string GetGameModeString(int mode)
    {
        string[] names = { "Full Game", "Minigames", "Single Game", "Adventure", "Gauntlet" };
        return names[mode];
    }

    public string GetBotsString(int bots)
    {
        string[] names = { "Easy", "Normal", "Hard", "Expert" };
        return names[bots];
    }

    public string GetDrinkingModeString(int drinking)
    {
        return drinking == 1 ? "On" : "Off";
    }

    public string GetGameSetupInfo()
    {
        LobbyState state = PlayerManager.instance.networkData.state;
        return GetGameModeString((int)gameMode) + " - " + state.numRounds + " rounds - Bots: " + GetBotsString(state.bots) + " - Drinking: " + GetDrinkingModeString(state.drinkingGame);
    }

    /// <summary>
    /// Starts a new match's game list; the full game and a single game play to 3000 coins plus
    /// 500 a round, and the full game plays every game.
    /// </summary>
    public void ResetGames()
    {
        lastGame = -1;
        nextGame = -1;
        if (gameMode == GameMode.MULTIGAME || gameMode == GameMode.SINGLEGAME)
        {
            scoreNeeded = 3000 + 500 * PlayerManager.instance.networkData.state.numRounds;
        }
        if (gameMode == GameMode.MULTIGAME)
        {
            ToggleAllOn();
        }
    }

    /// <summary>
    /// Picks the next minigame at random among the enabled ones, avoiding the one just played
    /// when another is enabled.
    /// </summary>
    public void ChooseNextGame()
    {
        bool onlyOne = games.FindAll(g => g.enabled).Count == 1;
        List<int> enabled = new List<int>();
        for (int i = 0; i < games.Count; i++)
        {
            if (games[i].enabled && (i != lastGame || onlyOne)) enabled.Add(i);
        }
        nextGame = enabled.Count == 0 ? -1 : enabled[Random.Range(0, enabled.Count)];
    }

    public void ToggleAllOn()
    {
        foreach (GameEntry g in games) g.enabled = true;
    }

    public void ToggleAllOff()
    {
        foreach (GameEntry g in games) g.enabled = false;
    }

    public void ToggleOn(int game)
    {
        games[game].enabled = true;
    }

    public void GetNewRandomSeed()
    {
        randomSeed = Random.Range(0, int.MaxValue);
    }

    public void ResetServerInfo()
    {
        gameStarted = false;
    }

    public ServerInfoToken GetServerInfoToken()
    {
        return new ServerInfoToken();
    }

    public void LoadNextGame()
    {
        if (nextGame == -1) ChooseNextGame();
        lastGame = nextGame;
        TransitionManager.instance.LoadLevel(games[nextGame].sceneName);
        nextGame = -1;
    }

    public void LoadScoreScene()
    {
        TransitionManager.instance.LoadLevel(scoreScene);
    }

    public void LoadMenuScreen()
    {
        TransitionManager.instance.LoadLevel(menuScene);
    }

    public void LoadOnlineCharacterSetup()
    {
        TransitionManager.instance.LoadLevel(lobbyScene);
    }

    public void LoadGauntlet(int index)
    {
        TransitionManager.instance.LoadLevel(gauntletScene);
    }

    /// <summary>
    /// numGames holds the chosen island index in this mode; the full game goes on to its first
    /// minigame.
    /// </summary>
    public void LoadAdventure()
    {
        if (gameMode == GameMode.MULTIGAME)
        {
            LoadNextGame();
            return;
        }
        TransitionManager.instance.LoadLevel(islands[Mathf.RoundToInt(Mathf.Clamp(numGames, 0, islands.Count - 1))].sceneName);
    }
}
