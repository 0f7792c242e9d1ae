using UnityEngine;

/// <summary>
/// How strongly the goober's head turns to its look target.
/// </summary>
public class LookAtTargetController : MonoBehaviour
{
    public float strength = 1;
}
