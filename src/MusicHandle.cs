using UnityEngine;

/// <summary>
/// A playing music track.
/// </summary>
public class MusicHandle
{
    public AudioSource source;
}
