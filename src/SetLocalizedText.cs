using TMPro;
using UnityEngine;

/// <summary>
/// A localized TMP label: prefix plus the localized text of id.
/// </summary>
public class SetLocalizedText : MonoBehaviour
{
    public string id;
    public string prefix = "";
    /// <summary>
    /// Join labels cycle through the input hints of every controller when set.
    /// </summary>
    public bool cycleInputs = true;

    void Start()
    {
        SetText();
    }

    public void SetText()
    {
        GetComponent<TextMeshProUGUI>().text = prefix + OptionsManager.instance.GetLocalizedString(id);
    }
}
