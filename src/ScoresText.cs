using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The round's score display: a text per slot, and popups that rise and fade after a second.
/// </summary>
public class ScoresText : MonoBehaviour
{
    public List<TextMeshProUGUI> text = new List<TextMeshProUGUI>();
    public float popupTime = 1;
    public float riseSpeed = 1;
    private List<TextMeshProUGUI> popups = new List<TextMeshProUGUI>();
    private List<float> popupTimers = new List<float>();
    private List<bool> popupRises = new List<bool>();

    /// <summary>
    /// A popup text at position under parent; rise makes it float up, and scale sizes it.
    /// </summary>
    public void CreatePopup(string text, Vector3 position, Transform parent, Color color, bool rise, float scale)
    {
        GameObject go = new GameObject("Popup");
        go.transform.parent = parent;
        go.transform.position = position;
        go.transform.localScale = new Vector3(scale, scale, scale);
        TextMeshProUGUI t = go.AddComponent<TextMeshProUGUI>();
        t.text = text;
        t.color = color;
        popups.Add(t);
        popupTimers.Add(popupTime);
        popupRises.Add(rise);
    }

    public void CreatePopupEvent(int amount, int playerNum)
    {
        CreatePopup("+" + amount, text[playerNum].transform.position, transform, PlayerManager.instance.players[playerNum].playerColor, true, 1);
    }

    void Update()
    {
        for (int i = popups.Count - 1; i >= 0; i--)
        {
            popupTimers[i] -= Time.deltaTime;
            if (popupRises[i])
            {
                popups[i].transform.position += Vector3.up * riseSpeed * Time.deltaTime;
            }
            if (popupTimers[i] <= 0)
            {
                Destroy(popups[i].gameObject);
                popups.RemoveAt(i);
                popupTimers.RemoveAt(i);
                popupRises.RemoveAt(i);
            }
        }
    }
}
