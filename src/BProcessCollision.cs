using UnityEngine;
using BulletUnity;

/// <summary>
/// Forwards this Bullet object's contacts, tagged with id, to the scene's game manager.
/// </summary>
public class BProcessCollision : MonoBehaviour
{
    public string id;

    void BOnCollisionEnter(BCollisionObject other)
    {
        GameManagerBase.instance.BProcessCollisionEnter(this, other.GetComponent<BProcessCollision>(), id);
    }
}
