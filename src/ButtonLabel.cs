using UnityEngine;
using TMPro;

/// <summary>
/// To be used in conjunction with SetLocalizedText script on the GameObject.
/// Changes the prefix and localization ID based on the Rules Action and Rules Button given.
/// Since the list of Sprite tags (tmp) used for the buttons will also include other variations of
/// that button, the only things that will ever need to be passed to this script are the RulesAction
/// to show and the default RulesButton to display with it (from the PlayerAction listed in RulesAction). 
/// </summary>
public class ButtonLabel : MonoBehaviour
{
    public RulesActions action;
    public RulesButtons button;

    /// <summary>
    /// Starts at 0, so the first Update reapplies the label whenever currentLabelDisplay is
    /// anything else.
    /// </summary>
    private int changedLabels;
    // Use this for initialization
    public void Awake()
    {
        // OptionsManager.instance must already exist, since ApplyToLocalizedText reads it.
        ApplyToLocalizedText();
    }

    void Start()
    {

    }
	
	// Update is called once per frame
	void Update()
    {
        if (changedLabels != OptionsManager.instance.currentLabelDisplay)
        {
            changedLabels = OptionsManager.instance.currentLabelDisplay;
            ApplyToLocalizedText();
            // Runs after id and prefix are rewritten so the refreshed text uses the new values.
            GetComponent<SetLocalizedText>().SetText();
        }
	}

    /// <summary>
    /// Changes the localized text prefix to match the string of the corresponding
    /// RulesButtons enum value
    /// </summary>
    [ContextMenu("Apply To Localized Text")]
    public void ApplyToLocalizedText()
    {
        SetLocalizedText t = GetComponent<SetLocalizedText>();
        if (t == null) return;
        // An action value of 3 gives the id "CON3".
        t.id = "CON" + ((int)action);
        // The trailing space separates the button sprite from the label text.
        t.prefix = OptionsManager.instance.GetButtonStringForTMP(button) + " ";
    }
}
