/// <summary>
/// Serializable record of one player's name, plus colour and costume as whole numbers.
/// </summary>
[System.Serializable]
public class SavedPlayer
{
    public string name;
    public int color;
    public int costume;
}
