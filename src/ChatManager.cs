using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-game chat: messages from players, and the words AI players may say.
/// </summary>
public class ChatManager : MonoBehaviour
{
    public static ChatManager instance;

    public bool active;
    public float randomChanceAiSpeak = 0.3f;
    public List<string> aiWords = new List<string>() { "gg", "nice!", "so close", "again!", "wow", "lol" };
    public List<string> messages = new List<string>();

    void Awake()
    {
        instance = this;
    }

    public void Activate()
    {
        active = true;
    }

    public void Deactivate()
    {
        active = false;
    }

    /// <summary>
    /// Closes and reopens the chat, clearing what the last scene showed.
    /// </summary>
    public void ToggleOffOn()
    {
        messages.Clear();
        active = true;
    }

    public void SendChatMessage(int onlineIndex, string message)
    {
        if (!active) return;
        string line = PlayerManager.instance.players[onlineIndex].playerName + ": " + message;
        messages.Add(line);
        Debug.Log(line);
    }
}
