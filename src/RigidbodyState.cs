using UnityEngine;

namespace BulletUnity
{
    /// <summary>
    /// One recorded frame of a body.
    /// </summary>
    public struct RigidbodyState
    {
        public int Frame;
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Velocity;
        public Vector3 AngularVelocity;
    }
}
