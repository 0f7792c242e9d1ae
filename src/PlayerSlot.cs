using UnityEngine;

/// <summary>
/// One of the four player slots, indexed by online slot.
/// </summary>
public class PlayerSlot
{
    public GameObject player;
    public string playerName = "";
    public Color playerColor = Color.white;
    public int playerColorIndex;
    public int playerCostume;
    public int localPlayer = -1;
    public bool isEnabled;
    public bool isAssigned;
    public bool isLocal;
    public bool isOnline;
    public bool isAI;
    public bool isReady;
    public bool isDead;
    public bool replicateCustomizations;
    /// <summary>
    /// Total before the round just played.
    /// </summary>
    public int score;
    /// <summary>
    /// Points of the round just played.
    /// </summary>
    public int gameScore;
    public int displayedScore;
}
