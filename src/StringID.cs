using UnityEngine;

/// <summary>
/// A string tag on an object, e.g. "Couch".
/// </summary>
public class StringID : MonoBehaviour
{
    public string id;
}
