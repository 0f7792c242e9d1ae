using UnityEngine;

/// <summary>
/// Tints the Skeeball ball's head with its slot's colour.
/// </summary>
public class SetHeadColor : MonoBehaviour
{
    public int player;

    void Update()
    {
        GetComponent<Renderer>().material.color = PlayerManager.instance.players[player].playerColor;
    }
}
