using UnityEngine;

/// <summary>
/// A held weapon; velocity is the knock it gives.
/// </summary>
public class Weapon : MonoBehaviour
{
    public Vector3 velocity;
}
