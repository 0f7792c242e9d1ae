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
    private List<Popup> popups = new List<Popup>();

    private class Popup
    {
        public TextMeshProUGUI text;
        public float timer;
        public bool rise;
    }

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
        popups.Add(new Popup() { text = t, timer = popupTime, rise = rise });
    }

    public void CreatePopupEvent(int amount, int playerNum)
    {
        CreatePopup("+" + amount, text[playerNum].transform.position, transform, PlayerManager.instance.players[playerNum].playerColor, true, 1);
    }

    void Update()
    {
        foreach (Popup p in popups)
        {
            p.timer -= Time.deltaTime;
            if (p.rise)
            {
                p.text.transform.position += Vector3.up * riseSpeed * Time.deltaTime;
            }
            if (p.timer <= 0)
            {
                Destroy(p.text.gameObject);
            }
        }
        popups.RemoveAll(p => p.timer <= 0);
    }
}
