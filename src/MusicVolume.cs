using UnityEngine;

/// <summary>
/// Keeps a music source at the menu music volume while update is set.
/// </summary>
public class MusicVolume : MonoBehaviour
{
    public bool update;
    private AudioSource source;

    public void Start()
    {
        source = GetComponent<AudioSource>();
        Apply();
    }

    void Update()
    {
        if (update) Apply();
    }

    private void Apply()
    {
        source.volume = AudioManager.instance.menuMusicVolume;
    }
}
