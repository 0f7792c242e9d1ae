/// <summary>
/// A serializable costume name paired with whether it is unlocked.
/// </summary>
[System.Serializable]
public class Costume
{
    public string name;
    public bool unlocked;

    public Costume(string name, bool unlocked)
    {
        this.name = name;
        this.unlocked = unlocked;
    }
}
