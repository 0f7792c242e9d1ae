using UnityEngine;

/// <summary>
/// One of the four player slots, indexed by online slot.
/// </summary>
public class PlayerSlot
{
    public int index;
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
    /// <summary>
    /// The slot's ready flag lives in the replicated lobby state.
    /// </summary>
    public bool isReady
    {
        get { return PlayerManager.instance.networkData.state.playerData[index].ready; }
        set { PlayerManager.instance.networkData.state.playerData[index].ready = value; }
    }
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

    public PlayerSlot(int index)
    {
        this.index = index;
    }
}
