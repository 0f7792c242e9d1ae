/// <summary>
/// Follows the setup popups' mode index, which is stored as an int in the lobby state.
/// </summary>
public enum GameMode
{
    MULTIGAME,
    MINIGAMES,
    SINGLEGAME,
    ADVENTURE,
    GAUNTLET
}
