using UnityEngine;

/// <summary>
/// The collider of a racer's trail: what touches it is reported with the id "Ragdoll_" + the
/// trail owner's slot.
/// </summary>
public class TrailRendererCollider : MonoBehaviour
{
    public int playerOwner;

    void OnTriggerEnter(Collider other)
    {
        GameManagerBase.instance.ProcessTriggerEnter(gameObject, other, "Ragdoll_" + playerOwner);
    }
}
