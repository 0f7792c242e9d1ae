using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Persistent stats and achievements, stored as JSON under the persistent data path.
/// </summary>
public class StatsManager : MonoBehaviour
{
    public static StatsManager instance;

    public int GamesPlayed;
    public int GamesWon;
    public int TotalScore;
    public bool FourPlayerGame;
    public bool PerfectGame;
    public bool PlayGame_Online;
    public bool SpringCleaning;
    public bool PlayerOneDrankAll;
    public bool PlayerTwoDrankAll;
    public bool PlayerThreeDrankAll;
    public bool PlayerFourDrankAll;
    public bool UnlockDrankAllOne;
    public bool UnlockDrankAllTwo;
    public bool UnlockDrankAllThree;
    public bool UnlockDrankAllFour;

    /// <summary>
    /// The stored stats are read back, so this run's games add to the earlier runs'.
    /// </summary>
    void Awake()
    {
        instance = this;
        if (File.Exists(GetPath()))
        {
            foreach (KeyValuePair<string, JsonElement> stat in new SaveGameFree.JsonSerializer().Deserialize<Dictionary<string, JsonElement>>(GetPath()))
            {
                System.Reflection.FieldInfo field = GetType().GetField(stat.Key);
                field.SetValue(this, stat.Value.Deserialize(field.FieldType));
            }
        }
    }

    string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, "stats.json");
    }

    /// <summary>
    /// A new match: every player has drunk all so far.
    /// </summary>
    public void ResetGameStats()
    {
        PlayerOneDrankAll = PlayerTwoDrankAll = PlayerThreeDrankAll = PlayerFourDrankAll = true;
    }

    public void StoreStats()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        new SaveGameFree.JsonSerializer().Serialize(new
        {
            GamesPlayed, GamesWon, TotalScore, FourPlayerGame, PerfectGame, PlayGame_Online, SpringCleaning,
            UnlockDrankAllOne, UnlockDrankAllTwo, UnlockDrankAllThree, UnlockDrankAllFour
        }, GetPath());
    }
}
