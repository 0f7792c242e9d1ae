using UnityEngine;

namespace com.ootii.Actors
{
    /// <summary>
    /// All character movement controllers need to implement this interface
    /// </summary>
    public interface ICharacterController
    {
        void SetRotation(Quaternion rRotation);
        void SetPosition(Vector3 rPosition);

        /// <summary>
        /// Pre and post hooks run around the controller's late update, so callers can adjust state
        /// before or after it.
        /// </summary>
        ControllerLateUpdateDelegate OnControllerPreLateUpdate { get; set; }
        ControllerLateUpdateDelegate OnControllerPostLateUpdate { get; set; }
        ControllerMoveDelegate OnPreControllerMove { get; set; }
    }
}
