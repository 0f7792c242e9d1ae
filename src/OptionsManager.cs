using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings and localization.
/// </summary>
public class OptionsManager : MonoBehaviour
{
    public static OptionsManager instance;

    /// <summary>
    /// 0: AIs do not show scores.
    /// </summary>
    public int aiSettings = 1;
    /// <summary>
    /// Which button-label set is shown; labels refresh when it changes.
    /// </summary>
    public int currentLabelDisplay;
    public Dictionary<string, string> localizedStrings = new Dictionary<string, string>()
    {
        { "TIT5", "Coins to win {0}" },
        { "TIT12", "Rounds{0}" },
        { "TIT14", "Game Mode" },
        { "TIT15", "Bots" },
        { "TIT17", "Minigame" },
        { "TIT18", "None" },
        { "TIT21", "Island" },
        { "OPT10", "Drinking Game" },
        { "JOIN", "Press A to join" },
        { "CON0", "Move" },
        { "CON1", "Jump" },
        { "CON2", "Punch" },
        { "CON3", "Kick" },
        { "CON4", "Use Item" },
        { "CON5", "Pick Up" },
        { "MG_HOLEBLOCKER", "Hole Blocker" },
        { "MG_RUPEERUCKUS", "Rupee Ruckus" },
        { "MG_SKEEBALL", "Skeeball" },
        { "MG_SPEEDFORCE", "Speedforce" },
        { "ISL_1", "Sunny Island" },
        { "ISL_2", "Stormy Island" }
    };

    /// <summary>
    /// The drinking rounds follow the lobby's drinking option.
    /// </summary>
    public bool hydrationMode
    {
        get { return PlayerManager.instance.networkData.state.drinkingGame == 1; }
    }

    void Awake()
    {
        instance = this;
    }

    public string GetLocalizedString(string id)
    {
        string text;
        return localizedStrings.TryGetValue(id, out text) ? text : id;
    }

    /// <summary>
    /// The TMP sprite tag of a button.
    /// </summary>
    public string GetButtonStringForTMP(RulesButtons button)
    {
        return "<sprite name=\"" + button + "\">";
    }

    /// <summary>
    /// The game ships one language, whose font the texts already use.
    /// </summary>
    public void SetLocalizedFont(GameObject go)
    {
    }
}
