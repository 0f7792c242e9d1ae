using UnityEngine;

/// <summary>
/// The rig that holds the main camera.
/// </summary>
public class CameraContainer : MonoBehaviour
{
    public GameObject container;
}
