/// <summary>
/// The buttons that a label can show as a sprite tag.
/// </summary>
public enum RulesButtons
{
    A,
    B,
    X,
    Y,
    LEFT_STICK
}
