using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reach of a goober's swing: the objects whose triggers have touched it.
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
}
