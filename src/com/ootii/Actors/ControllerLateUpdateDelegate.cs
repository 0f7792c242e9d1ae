/*
 * Callback type that takes a character controller, the elapsed time and an update index.
 */
namespace com.ootii.Actors
{
    public delegate void ControllerLateUpdateDelegate(ICharacterController rController, float rDeltaTime, int rUpdateIndex);
}
