using UnityEngine;

namespace com.ootii.Cameras
{
    /// <summary>
    /// Interface that all Rigs should use for communication
    /// </summary>
    public interface IBaseCameraRig
    {
        /// <summary>
        /// This is a good place to put camera specific logic that constrains or otherwise adjusts the camera position
        /// often times, removing the need for in-depth math
        /// </summary>
        void RigLateUpdate(float rDeltaTime, int rUpdateIndex);

        Transform Anchor { get; set; }
        /// <summary>
        /// Mode is a plain int, so which numbers are valid is decided by each rig implementation.
        /// </summary>
        int Mode { get; set; }
        bool IsInternalUpdateEnabled { get; set; }
    }
}
