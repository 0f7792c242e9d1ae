using UnityEngine;

/// <summary>
/// Forwards this object's contacts, tagged with id, to the scene's game manager.
/// </summary>
public class ProcessCollision : MonoBehaviour
{
    public string id;

    void OnTriggerEnter(Collider other)
    {
        GameManagerBase.instance.ProcessTriggerEnter(gameObject, other, id);
    }

    void OnCollisionEnter(Collision other)
    {
        GameManagerBase.instance.ProcessCollisionEnter(gameObject, other, id);
    }
}
