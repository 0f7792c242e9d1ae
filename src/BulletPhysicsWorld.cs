using UnityEngine;

namespace BulletUnity
{
    /// <summary>
    /// The game's rollback physics world. Each simulation frame steps every body, lets every
    /// IPhysicsComponent record itself, and counts the frame. When marked dirty, Resimulate puts
    /// the bodies back to resimulateFrom and steps forward again to the present.
    /// </summary>
    public class BulletPhysicsWorld : MonoBehaviour
    {
        public static BulletPhysicsWorld instance;

        public int simulationFrame;
        public bool dirty;
        public int resimulateFrom;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Runs frames simulation frames of dt seconds each.
        /// </summary>
        public void SimulateForward(float frames, float dt)
        {
            for (int n = 0; n < (int)frames; n++)
            {
                foreach (BRigidBody body in FindObjectsOfType<BRigidBody>())
                {
                    body.Integrate(dt, Physics.gravity);
                }
                foreach (IPhysicsComponent component in FindObjectsOfType<IPhysicsComponent>())
                {
                    component.PhysicsUpdate(dt);
                }
                simulationFrame++;
            }
        }

        /// <summary>
        /// Restores the state recorded in frame resimulateFrom and simulates up to and including
        /// the current frame.
        /// </summary>
        public void Resimulate()
        {
            int target = simulationFrame;
            foreach (RigidbodyRewind rewind in FindObjectsOfType<RigidbodyRewind>())
            {
                rewind.ResetStateTo(resimulateFrom);
            }
            simulationFrame = resimulateFrom + 1;
            dirty = false;
            SimulateForward(target - simulationFrame + 1, 1.0f / 60.0f);
        }
    }
}
