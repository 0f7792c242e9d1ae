/// <summary>
/// Host info published for the room list.
/// </summary>
public class ServerInfoToken : Bolt.IProtocolToken
{
    public int numPlayers;
}
