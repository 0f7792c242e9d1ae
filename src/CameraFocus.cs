using UnityEngine;

/// <summary>
/// Not implemented
/// </summary>
public class CameraFocus : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
