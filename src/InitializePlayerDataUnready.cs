/// <summary>
/// Bolt event (generated from the game's Bolt assets): a slot is no longer ready.
/// </summary>
public class InitializePlayerDataUnready : Bolt.Event
{
    public int onlineIndex;

    public static InitializePlayerDataUnready Create()
    {
        return new InitializePlayerDataUnready();
    }

    protected override void Dispatch(Bolt.GlobalEventListenerBase listener)
    {
        (listener as Bolt.GlobalEventListener)?.OnEvent(this);
    }
}
