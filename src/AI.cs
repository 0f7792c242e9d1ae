using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI helper: each online slot's current target.
/// </summary>
public class AI : MonoBehaviour
{
    public static AI instance;

    public List<Transform> targets = new List<Transform>() { null, null, null, null };

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A unit movement on the ground plane, as a stick would give it (x to the right, z forward).
    /// </summary>
    public Vector3 MoveTowardsTarget(Transform from, Transform target)
    {
        Vector3 d = target.position - from.position;
        d.y = 0;
        return d.normalized;
    }
}
