/// <summary>
/// The networked entity behaviour that carries the shared lobby state. Only the owner of the
/// entity writes it.
/// </summary>
public class LobbyNetworkData : Bolt.EntityBehaviour<LobbyState>
{
    void Awake()
    {
        state = new LobbyState();
    }
}
