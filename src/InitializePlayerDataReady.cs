/// <summary>
/// Bolt event (generated from the game's Bolt assets): a slot is ready.
/// </summary>
public class InitializePlayerDataReady : Bolt.Event
{
    public int onlineIndex;

    public static InitializePlayerDataReady Create()
    {
        return new InitializePlayerDataReady();
    }

    protected override void Dispatch(Bolt.GlobalEventListenerBase listener)
    {
        (listener as Bolt.GlobalEventListener)?.OnEvent(this);
    }
}
