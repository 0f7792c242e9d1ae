/// <summary>
/// Bolt event (generated from the game's Bolt assets): a player has finished drinking.
/// </summary>
public class PlayerDrinkEvent : Bolt.Event
{
    public int onlineIndex;

    public static PlayerDrinkEvent Create()
    {
        return new PlayerDrinkEvent();
    }

    protected override void Dispatch(Bolt.GlobalEventListenerBase listener)
    {
        (listener as Bolt.GlobalEventListener)?.OnEvent(this);
    }
}
