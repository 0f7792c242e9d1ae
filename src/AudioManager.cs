/*
 * Each sound gets a new GameObject named after its clip, with its own AudioSource set to the given
 * volume and loop flag and started at once. One-shot sounds pass their object to Destroy straight
 * away. Music and the ready sound keep their objects, so the caller owns their lifetime, and music
 * comes back as a MusicHandle around the source.
 */
using UnityEngine;

/// <summary>
/// Music and sound effects: each sound plays on an AudioSource of its own object.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip menuMusic = new AudioClip() { name = "MenuMusic" };
    public float menuMusicVolume = 0.5f;
    public float gameMusicVolume = 1;

    void Awake()
    {
        instance = this;
    }

    public MusicHandle CreateMusic(AudioClip clip, float volume, bool loop)
    {
        AudioSource source = Play(clip.name, null, volume, loop).GetComponent<AudioSource>();
        return new MusicHandle() { source = source };
    }

    /// <summary>
    /// The ready sound stays until its caller destroys it.
    /// </summary>
    public GameObject PlayReadySound(Transform t)
    {
        return Play("Ready", t, 1, true);
    }

    public void PlayUIClick(Transform t) { OneShot("UIClick", t, 1); }
    public void PlayUIRollover(Transform t, float volume) { OneShot("UIRollover", t, volume); }
    public void PlayUIGetPoints(Transform t) { OneShot("UIGetPoints", t, 1); }
    public void PlayUILosePoints(Transform t) { OneShot("UILosePoints", t, 1); }
    public void PlayVictoryFanfareSound(Transform t) { OneShot("VictoryFanfare", t, 1); }
    public void PlaySillyImpactSound(Transform t) { OneShot("SillyImpact", t, 1); }
    public void PlaySwingSword(Transform t) { OneShot("SwingSword", t, 1); }

    public void PlayMetalImpact(Vector3 pos)
    {
        // Destroy in OneShot only takes effect at the end of the frame, so the returned object can
        // still be moved here; with a null parent the position is in world space.
        OneShot("MetalImpact", null, 1).transform.position = pos;
    }

    public void PlayGooberGlobeImpact(Vector3 pos)
    {
        OneShot("GooberGlobeImpact", null, 1).transform.position = pos;
    }

    private GameObject OneShot(string clip, Transform parent, float volume)
    {
        GameObject go = Play(clip, parent, volume, false);
        Destroy(go);
        return go;
    }

    private GameObject Play(string clip, Transform parent, float volume, bool loop)
    {
        GameObject go = new GameObject("Sound " + clip);
        // A null parent leaves the sound at the scene root, at the origin unless the caller moves
        // it.
        go.transform.parent = parent;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip() { name = clip };
        source.volume = volume;
        source.loop = loop;
        source.Play();
        return go;
    }
}
