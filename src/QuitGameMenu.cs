using UnityEngine;

/// <summary>
/// The pause/quit menu; while it is open (on) the panels read no stick.
/// </summary>
public class QuitGameMenu : MonoBehaviour
{
    public static QuitGameMenu instance;
    public static bool on;

    public bool online;

    void Awake()
    {
        instance = this;
    }

    public void Setup(bool online)
    {
        this.online = online;
        on = false;
    }
}
