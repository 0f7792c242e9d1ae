// Stand-in for BulletUnity and BulletSharp, the Bullet physics binding. A BRigidBody holds
// velocity, forces and its pose; the game's BulletPhysicsWorld steps it with Integrate. Contacts
// reported by the host reach each object's components as BOnCollisionEnter(other).
using UnityEngine;

namespace BulletUnity
{
    public class BCollisionObject : MonoBehaviour
    {
    }

    public class BRigidBody : BCollisionObject
    {
        public float mass = 1;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        Vector3 force;

        public void AddForce(Vector3 force)
        {
            this.force += force;
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            transform.position = position;
            transform.rotation = rotation;
        }

        /// <summary>One step of dt under the given gravity: the forces added since the last step, then the move.</summary>
        public void Integrate(float dt, Vector3 gravity)
        {
            velocity += (force / mass + gravity) * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }
}

namespace BulletSharp
{
    /// <summary>Placeholder: the game only imports this namespace.</summary>
    public class DiscreteDynamicsWorld
    {
    }
}
