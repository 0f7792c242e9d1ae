// Stand-in for RootMotion's PuppetMaster and FinalIK: plain holders of what is set on them.
using UnityEngine;

namespace RootMotion.Dynamics
{
    public class PuppetMaster : MonoBehaviour
    {
        public enum Mode { Active, Kinematic, Disabled }

        public Mode mode;
    }
}

namespace RootMotion.FinalIK
{
    public class IKSolverLookAt
    {
        public float IKPositionWeight = 1;
    }

    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
    }
}
