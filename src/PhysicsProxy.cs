/*
 * Makes a separate target object follow this object's pose. LateUpdate eases the target toward the
 * pose each frame, and SetPosition snaps it there. Both first detach the target from its parent so
 * the world pose can be assigned directly.
 */
using UnityEngine;
using BulletUnity;

public class PhysicsProxy : MonoBehaviour
{
    public GameObject target;
    public float lerpSpeed = 1;

    public bool doPosition = true;
    public bool doRotation = true;

    public void LateUpdate()
    {
        if (target == null) return;
        if (target.transform.parent != null) target.transform.parent = null;

        // Each frame covers the fraction lerpSpeed times deltaTime of the remaining gap. A speed
        // of 1 at 60 fps closes about 1.7 percent. Lerp clamps the factor at 1, which snaps.
        if (doPosition) target.gameObject.transform.position = Vector3.Lerp(target.transform.position, transform.position, lerpSpeed * Time.deltaTime);
        if (doRotation) target.gameObject.transform.rotation = Quaternion.Slerp(target.transform.rotation, transform.rotation, lerpSpeed * Time.deltaTime);
    }

    public void SetPosition()
    {
        if (target == null) return;
        if (target.transform.parent != null) target.transform.parent = null;

        if (doPosition) target.gameObject.transform.position = transform.position;
        if (doRotation) target.gameObject.transform.rotation = transform.rotation;
    }
}
