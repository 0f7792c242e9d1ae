using UnityEngine;

/// <summary>
/// Tints a character part with its slot's colour.
/// </summary>
public class SetColorFromCharacter : MonoBehaviour
{
    public int playerNum;

    void Update()
    {
        GetComponent<Renderer>().material.color = PlayerManager.instance.players[playerNum].playerColor;
    }
}
