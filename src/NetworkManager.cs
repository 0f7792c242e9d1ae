using UnityEngine;

/// <summary>
/// Session state: single player or online, and the host info.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    public static NetworkManager instance;

    public bool isSinglePlayer;
    public bool needsFirstTimeOnlineSetup = true;
    public string steamUsername = "";

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Republishes the host info with the number of local players.
    /// </summary>
    public void UpdateHostInfo()
    {
        ServerInfoToken token = GamesManager.instance.GetServerInfoToken();
        token.numPlayers = PlayerManager.instance.localPlayers;
        PhotonPoller.UpdateHostInfo(token);
    }
}
