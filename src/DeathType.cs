/// <summary>
/// Kinds of death; only MAINTAIN_VELOCITY is defined.
/// </summary>
public enum DeathType
{
    MAINTAIN_VELOCITY
}
