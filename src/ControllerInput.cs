/*
 * Each query looks up the Rewired player by index afresh and passes the action name through, so
 * names must match the actions set up in Rewired.
 */
using UnityEngine;
using Rewired;

/// <summary>
/// Reads the gamepads through Rewired; player is the controller index.
/// </summary>
public class ControllerInput : MonoBehaviour
{
    public static ControllerInput instance;

    void Awake()
    {
        instance = this;
    }

    public Player GetPlayer(int player)
    {
        return ReInput.players.GetPlayer(player);
    }

    public float GetAxis(string axis, int player)
    {
        return GetPlayer(player).GetAxis(axis);
    }

    public bool GetButton(string button, int player)
    {
        return GetPlayer(player).GetButton(button);
    }

    public bool GetButtonDown(string button, int player)
    {
        return GetPlayer(player).GetButtonDown(button);
    }
}
