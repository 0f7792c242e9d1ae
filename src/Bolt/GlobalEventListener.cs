namespace Bolt
{
    /// <summary>
    /// Bolt's listener base (generated from the game's Bolt assets): one OnEvent overload per
    /// event.
    /// </summary>
    public class GlobalEventListener : GlobalEventListenerBase
    {
        public virtual void OnEvent(NInputState evnt) { }
        public virtual void OnEvent(InitializePlayerDataCustomization evnt) { }
        public virtual void OnEvent(InitializePlayerDataReady evnt) { }
        public virtual void OnEvent(InitializePlayerDataUnready evnt) { }
        public virtual void OnEvent(PlayerDrinkEvent evnt) { }
        public virtual void OnEvent(InitializePlayerDrink evnt) { }
    }
}
