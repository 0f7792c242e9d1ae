using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes, and guards against a second load while one is under way.
/// </summary>
public class TransitionManager : MonoBehaviour
{
    public static TransitionManager instance;

    public bool isLoadingLevel;
    private int loadFrame;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The load completes at the end of the frame that asked for it.
        if (isLoadingLevel && Time.frameCount > loadFrame)
        {
            isLoadingLevel = false;
        }
    }

    public void LoadLevel(string scene)
    {
        if (isLoadingLevel)
        {
            return;
        }
        isLoadingLevel = true;
        loadFrame = Time.frameCount;
        Debug.Log("Loading scene " + scene);
        SceneManager.LoadScene(scene);
    }
}
