/*
 * Loads a list of per-player entries from one file at Awake and writes the whole list back only
 * when Save runs. GetPlayer creates entries on demand, and SavePlayer updates one in memory from a
 * player slot.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SaveGameFree;

/// <summary>
/// Saves each player's name, colour and costume to one file under the chosen location.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager instance;

    public PathType pathType = PathType.PersistentDataPath;
    public Formats format = Formats.JSON;
    public string fileName = "players.json";
    public List<SavedPlayer> savedPlayers = new List<SavedPlayer>();

    private ISerializer serializer = new JsonSerializer();

    void Awake()
    {
        instance = this;
        // Without a file the list stays empty, and GetPlayer then creates entries.
        if (File.Exists(GetPath()))
        {
            savedPlayers = serializer.Deserialize<List<SavedPlayer>>(GetPath());
        }
    }

    public string GetPath()
    {
        // Any other path type falls back to the persistent data path.
        string folder = pathType == PathType.DataPath ? Application.dataPath : pathType == PathType.StreamingAssetsPath ? Application.streamingAssetsPath : Application.persistentDataPath;
        return Path.Combine(folder, fileName);
    }

    /// <summary>
    /// The saved entry for an index (the online slot in single player, the local index online).
    /// </summary>
    public SavedPlayer GetPlayer(int index)
    {
        // Pads with blank entries, so index 3 on an empty list adds four.
        while (savedPlayers.Count <= index)
        {
            savedPlayers.Add(new SavedPlayer());
        }
        return savedPlayers[index];
    }

    public void SavePlayer(int onlineIndex, int localIndex, string name)
    {
        SavedPlayer saved = GetPlayer(NetworkManager.instance.isSinglePlayer ? onlineIndex : localIndex);
        saved.name = name;
        saved.color = PlayerManager.instance.players[onlineIndex].playerColorIndex;
        saved.costume = PlayerManager.instance.players[onlineIndex].playerCostume;
    }

    public void Save()
    {
        // The folder is created first because writing into a missing folder throws.
        Directory.CreateDirectory(Path.GetDirectoryName(GetPath()));
        serializer.Serialize(savedPlayers, GetPath());
    }
}
