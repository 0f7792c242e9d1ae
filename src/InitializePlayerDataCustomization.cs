/// <summary>
/// Bolt event (generated from the game's Bolt assets): a slot's colour index, costume index and name.
/// </summary>
public class InitializePlayerDataCustomization : Bolt.Event
{
    public int onlineIndex;
    public int playerColor;
    public int playerCostume;
    public string playerName;

    public static InitializePlayerDataCustomization Create()
    {
        return new InitializePlayerDataCustomization();
    }

    protected override void Dispatch(Bolt.GlobalEventListenerBase listener)
    {
        (listener as Bolt.GlobalEventListener)?.OnEvent(this);
    }
}
