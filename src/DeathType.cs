public enum DeathType
{
    STOP,
    MAINTAIN_VELOCITY
}
