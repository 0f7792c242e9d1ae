/*
 * A named colour; PlayerManager's colour table holds these, and slots refer to them by index.
 */
using UnityEngine;

[System.Serializable]
public class PlayerColor
{
    public string name;
    public Color color;

    public PlayerColor(string name, Color color)
    {
        this.name = name;
        this.color = color;
    }
}
