/// <summary>
/// A minigame or an island: the localization id of its name and the scene it loads.
/// </summary>
[System.Serializable]
public class GameEntry
{
    public string localizedName;
    public string sceneName;
    public bool enabled = true;

    public GameEntry(string localizedName, string sceneName)
    {
        this.localizedName = localizedName;
        this.sceneName = sceneName;
    }
}
