/// <summary>
/// Bolt event (generated from the game's Bolt assets): input of one local player, sent every fixed step.
/// </summary>
public class NInputState : Bolt.Event
{
    public UnityEngine.Vector2 movement;
    public int onlineIndex;

    public static NInputState Create()
    {
        return new NInputState();
    }

    public static NInputState Create(Bolt.GlobalTargets targets)
    {
        return new NInputState() { targets = targets };
    }

    protected override void Dispatch(Bolt.GlobalEventListenerBase listener)
    {
        (listener as Bolt.GlobalEventListener)?.OnEvent(this);
    }
}
