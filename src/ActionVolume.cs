using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reach of a goober's swing: the objects whose triggers touch it.
/// </summary>
public class ActionVolume : MonoBehaviour
{
    public List<GameObject> overlappingObjects = new List<GameObject>();

    void OnTriggerEnter(Collider other)
    {
        if (!overlappingObjects.Contains(other.gameObject))
        {
            overlappingObjects.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        overlappingObjects.Remove(other.gameObject);
    }
}
