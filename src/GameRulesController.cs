/*
 * Shows or hides the rules panel and records which in rulesVisible, which ToggleRules reads to
 * choose; Enable only activates this object and leaves the panel as it was.
 */
using UnityEngine;

/// <summary>
/// The rules panel of the current game.
/// </summary>
public class GameRulesController : MonoBehaviour
{
    public static GameRulesController instance;

    public GameObject panel;
    public bool rulesVisible;

    void Awake()
    {
        instance = this;
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void ShowRules()
    {
        rulesVisible = true;
        panel.SetActive(true);
    }

    public void HideRules()
    {
        rulesVisible = false;
        panel.SetActive(false);
    }

    public void ToggleRules()
    {
        if (rulesVisible) HideRules();
        else ShowRules();
    }
}
