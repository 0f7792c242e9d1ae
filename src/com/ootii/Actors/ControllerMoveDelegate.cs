/*
 * Callback type whose handlers may change the proposed movement and rotation in place.
 */
using UnityEngine;

namespace com.ootii.Actors
{
    public delegate void ControllerMoveDelegate(ICharacterController rController, ref Vector3 rMovement, ref Quaternion rRotation);
}
