/*
 * Keeps a snapshot of a Bullet rigidbody for each frame, keyed by the world's simulation frame, so
 * the body can be put back later. PhysicsUpdate records a snapshot. ReceiveState replaces the
 * position stored for a frame, and ResetStateTo applies a stored snapshot through SetState.
 */
using System.Collections.Generic;
using UnityEngine;
using BulletUnity;

public class RigidbodyRewind : MonoBehaviour, IPhysicsComponent
{
    private BRigidBody rb;
    public Dictionary<int, RigidbodyState> snapshots = new Dictionary<int, RigidbodyState>();

    void Start()
    {
        rb = GetComponent<BRigidBody>();
    }

    public void PhysicsUpdate(float dt)
    {
        int frame = BulletPhysicsWorld.instance.simulationFrame;
        // Indexer assignment replaces any snapshot already held for this frame, for example when a
        // frame is simulated again after a rewind. Each new frame adds one entry.
        snapshots[frame] =
            new RigidbodyState()
            {
                Frame = frame,
                Velocity = rb.velocity,
                AngularVelocity = rb.angularVelocity,
                Position = transform.position,
                Rotation = transform.rotation
            };
    }

    public void ReceiveState(int frame, Vector3 position)
    {
        // A frame with no snapshot is ignored, both here and in ResetStateTo.
        if (snapshots.ContainsKey(frame))
        {
            var s = snapshots[frame];
            s.Position = position;
            snapshots[frame] = s; // since its not a reference type, need to set it again
        }
    }

    public void ResetStateTo(int frame)
    {
        if (snapshots.ContainsKey(frame))
        {
            SetState(snapshots[frame]);
        }
    }

    public void SimulateForward(float time, float dt = 1 / 60f)
    {

    }

    public void SetState(RigidbodyState state)
    {
        rb.velocity = state.Velocity;
        rb.angularVelocity = state.AngularVelocity;
        rb.SetPositionAndRotation(state.Position, state.Rotation);
    }

    public RigidbodyState GetCurrentState()
    {
        // Frame is left at its default of 0, since this snapshot is not tied to a simulation
        // frame.
        return new RigidbodyState()
        {
            AngularVelocity = rb.angularVelocity,
            Velocity = rb.velocity,
            Position = rb.transform.position,
            Rotation = rb.transform.rotation
        };
    }
}
