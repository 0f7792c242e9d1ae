/// <summary>
/// One slot of the replicated lobby state (generated from the game's Bolt assets).
/// </summary>
public class PlayerDataEntry
{
    public bool isAssigned;
    public bool ready;
    public bool doneDrink;
    public int playerColor;
    public string playerName = "";
}
