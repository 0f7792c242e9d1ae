/// <summary>
/// Bolt event (generated from the game's Bolt assets): which players drink this round.
/// </summary>
public class InitializePlayerDrink : Bolt.Event
{
    public bool playerOne;
    public bool playerTwo;
    public bool playerThree;
    public bool playerFour;

    public static InitializePlayerDrink Create()
    {
        return new InitializePlayerDrink();
    }

    protected override void Dispatch(Bolt.GlobalEventListenerBase listener)
    {
        (listener as Bolt.GlobalEventListener)?.OnEvent(this);
    }
}
