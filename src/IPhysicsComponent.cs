namespace BulletUnity
{
    /// <summary>
    /// A component that the rollback world calls on every simulation step.
    /// </summary>
    public interface IPhysicsComponent
    {
        void PhysicsUpdate(float dt);
    }
}
