/// <summary>
/// The actions whose rules text is shown; the value picks the localized id "CON" + value.
/// </summary>
public enum RulesActions
{
    MOVE,
    JUMP,
    PUNCH,
    KICK,
    USE_ITEM,
    PICKUP
}
