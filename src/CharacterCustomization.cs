/// <summary>
/// Attach token of a networked player: the online slot it takes.
/// </summary>
public class CharacterCustomization : Bolt.IProtocolToken
{
    public int onlineIndex;
}
