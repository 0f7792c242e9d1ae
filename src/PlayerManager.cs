using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the four player slots (indexed by online slot), the colour and costume tables, the
/// local to online mapping and the networked lobby entity.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    public List<PlayerSlot> players = new List<PlayerSlot>() { new PlayerSlot(0), new PlayerSlot(1), new PlayerSlot(2), new PlayerSlot(3) };
    public List<PlayerColor> colors = new List<PlayerColor>()
    {
        new PlayerColor("Red", new Color(0.9f, 0.2f, 0.2f)),
        new PlayerColor("Blue", new Color(0.2f, 0.4f, 0.9f)),
        new PlayerColor("Green", new Color(0.2f, 0.8f, 0.3f)),
        new PlayerColor("Yellow", new Color(0.95f, 0.85f, 0.2f)),
        new PlayerColor("Purple", new Color(0.6f, 0.3f, 0.8f)),
        new PlayerColor("Orange", new Color(1f, 0.55f, 0.1f)),
        new PlayerColor("Pink", new Color(1f, 0.5f, 0.75f)),
        new PlayerColor("Teal", new Color(0.1f, 0.7f, 0.7f))
    };
    public List<Costume> costumes = new List<Costume>()
    {
        new Costume("None", true),
        new Costume("Top Hat", true),
        new Costume("Cowboy Hat", true),
        new Costume("Crown", false)
    };
    public List<string> randomNames = new List<string>() { "Bubbles", "Wobbles", "Squish", "Gloop", "Jiggles", "Blorp", "Splat", "Noodle" };

    public int localPlayers = 1;
    /// <summary>
    /// Local controller index to online slot; -1 means none.
    /// </summary>
    public List<int> localToOnline = new List<int>() { -1, -1, -1, -1 };
    public int totalPlayers = 4;
    public int aiDifficulty;
    public LobbyNetworkData networkData;

    /// <summary>
    /// Number of slots that take part in the game.
    /// </summary>
    public int allPlayers
    {
        get
        {
            int n = 0;
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].isEnabled) n++;
            }
            return n;
        }
    }

    void Awake()
    {
        instance = this;
        networkData = GetComponent<LobbyNetworkData>();
    }

    /// <summary>
    /// False when another taken slot (an AI, or one with a spawned player) already holds the
    /// colour.
    /// </summary>
    public bool CanUseColor(int onlineIndex, int colorIndex)
    {
        for (int i = 0; i < players.Count; i++)
        {
            bool taken = players[i].isEnabled && (players[i].isAI || players[i].player != null);
            if (i != onlineIndex && taken && players[i].playerColorIndex == colorIndex)
            {
                return false;
            }
        }
        return true;
    }

    public int GetRandomColor(int onlineIndex)
    {
        List<int> free = new List<int>();
        for (int i = 0; i < colors.Count; i++)
        {
            if (CanUseColor(onlineIndex, i)) free.Add(i);
        }
        return free.Count == 0 ? players[onlineIndex].playerColorIndex : free[Random.Range(0, free.Count)];
    }

    /// <summary>
    /// The slot's colour if CanUseColor allows it, else the next colour it allows.
    /// </summary>
    public int SolveColorConflicts(int onlineIndex)
    {
        int current = players[onlineIndex].playerColorIndex;
        for (int k = 0; k < colors.Count; k++)
        {
            int c = (current + k) % colors.Count;
            if (CanUseColor(onlineIndex, c)) return c;
        }
        return current;
    }

    public int GetLocalFromOnline(int onlineIndex)
    {
        return localToOnline.IndexOf(onlineIndex);
    }

    public string GetRandomName()
    {
        return randomNames[Random.Range(0, randomNames.Count)];
    }

    public bool GetSavedCustomizationNameIsNull(int index)
    {
        return string.IsNullOrEmpty(SaveManager.instance.GetPlayer(index).name);
    }

    public string GetSavedCustomizationName(int index)
    {
        return SaveManager.instance.GetPlayer(index).name;
    }

    public int GetSavedCustomizationColor(int index)
    {
        return SaveManager.instance.GetPlayer(index).color;
    }

    public int GetSavedCustomizationHat(int index)
    {
        return SaveManager.instance.GetPlayer(index).costume;
    }

    public int GetTotalAssigned()
    {
        int n = 0;
        for (int i = 0; i < 4; i++)
        {
            if (networkData.state.playerData[i].isAssigned) n++;
        }
        return n;
    }

    public bool isHatUnlocked(int hat)
    {
        return costumes[hat].unlocked;
    }

    public void LogPlayer(int onlineIndex)
    {
        PlayerSlot p = players[onlineIndex];
        DLog.Log("Player " + onlineIndex + ": " + p.playerName + " local " + p.isLocal + " online " + p.isOnline + " AI " + p.isAI + " enabled " + p.isEnabled);
    }

    /// <summary>
    /// Clears scores and ready flags for a new match.
    /// </summary>
    public void ResetPlayers()
    {
        for (int i = 0; i < players.Count; i++)
        {
            players[i].score = players[i].gameScore = players[i].displayedScore = 0;
            players[i].isReady = false;
            players[i].isDead = false;
            networkData.state.scores[i] = 0;
        }
    }

    public void SetAIDifficulty()
    {
        aiDifficulty = networkData.state.bots;
    }

    /// <summary>
    /// Clients take the slot count from the replicated state.
    /// </summary>
    public void SetEnabledPlayers()
    {
        for (int i = 0; i < players.Count; i++)
        {
            players[i].isEnabled = i < networkData.state.totalPlayers;
        }
    }

    /// <summary>
    /// Every slot that no human holds becomes an AI run on this machine, with a name and a free
    /// colour.
    /// </summary>
    public void SetupAI()
    {
        SetAIDifficulty();
        for (int i = 0; i < players.Count; i++)
        {
            if (networkData.state.playerData[i].isAssigned)
            {
                continue;
            }
            players[i].isAI = true;
            players[i].isLocal = true;
            players[i].isOnline = false;
            players[i].isEnabled = true;
            if (string.IsNullOrEmpty(players[i].playerName))
            {
                players[i].playerName = GetRandomName();
            }
            players[i].playerColorIndex = SolveColorConflicts(i);
            players[i].playerColor = colors[players[i].playerColorIndex].color;
        }
    }

    /// <summary>
    /// Marks the slots that localToOnline maps as local humans.
    /// </summary>
    public void UpdateLocalOnlineSettings()
    {
        for (int i = 0; i < localToOnline.Count; i++)
        {
            if (localToOnline[i] == -1) continue;
            PlayerSlot p = players[localToOnline[i]];
            p.isLocal = true;
            p.isOnline = false;
            p.isAI = false;
            p.localPlayer = i;
        }
    }
}
