/// <summary>
/// The replicated lobby state of the PlayerManager's entity (generated from the game's Bolt
/// assets), indexed by online slot.
/// </summary>
public class LobbyState
{
    public int bots;
    public int drinkingGame;
    public bool everyoneReadyServer;
    public int gameMode;
    public int numRounds;
    public int totalPlayers;
    public PlayerDataEntry[] playerData = { new PlayerDataEntry(), new PlayerDataEntry(), new PlayerDataEntry(), new PlayerDataEntry() };
    public int[] scores = new int[4];
}
