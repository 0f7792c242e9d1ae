/*
 * While active, the characters typed this frame edit the raw name: a backspace drops the last one,
 * newlines are ignored and nothing is added past maxLength. The display form is rebuilt by
 * wrapping the raw name in noparse tags, and it is pushed to the label every frame.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The player-name field. text holds the display form (the raw name kept from rich-text
/// parsing); while active, typed keyboard text edits the raw name.
/// </summary>
public class TextInput : MonoBehaviour
{
    public string text = "";
    public bool isActive;
    public bool isOver;
    public int maxLength = 12;
    public int onlineIndex;
    public int localIndex;
    public TextMeshProUGUI label;

    public void Setup(int online, int local)
    {
        onlineIndex = online;
        localIndex = local;
    }

    public void Activate()
    {
        isActive = true;
    }

    public string ConvertString(string s)
    {
        return "<noparse>" + s + "</noparse>";
    }

    public string GetRawString()
    {
        return text.Replace("<noparse>", "").Replace("</noparse>", "");
    }

    void Update()
    {
        if (isActive)
        {
            string raw = GetRawString();
            foreach (char c in Input.inputString)
            {
                if (c == '\b')
                {
                    // A backspace on an empty name leaves it empty.
                    raw = raw.Length > 0 ? raw.Substring(0, raw.Length - 1) : raw;
                }
                else if (c != '\n' && c != '\r' && raw.Length < maxLength)
                {
                    raw += c;
                }
            }
            text = ConvertString(raw);
        }
        // This runs even when the field is inactive, so text set from outside still reaches the
        // label.
        UpdateText();
    }

    public void UpdateText()
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
