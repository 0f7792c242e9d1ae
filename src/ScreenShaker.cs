using UnityEngine;

/// <summary>
/// Camera shake strength of an explosion (nothing is drawn here, so it is only held).
/// </summary>
public class ScreenShaker : MonoBehaviour
{
    public float intensity;
}
