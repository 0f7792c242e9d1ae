using UnityEngine;

/// <summary>
/// The game's Bolt listener: applies the lobby events to the player slots and the lobby state, and
/// hands the other events to the scene that handles them.
/// </summary>
public class NetworkCallbacks : Bolt.GlobalEventListener
{
    public override void OnEvent(InitializePlayerDataReady evnt)
    {
        PlayerManager.instance.players[evnt.onlineIndex].isReady = true;
    }

    public override void OnEvent(InitializePlayerDataUnready evnt)
    {
        PlayerManager.instance.players[evnt.onlineIndex].isReady = false;
    }

    public override void OnEvent(InitializePlayerDataCustomization evnt)
    {
        PlayerSlot slot = PlayerManager.instance.players[evnt.onlineIndex];
        PlayerDataEntry data = PlayerManager.instance.networkData.state.playerData[evnt.onlineIndex];
        slot.playerName = data.playerName = evnt.playerName;
        slot.playerColorIndex = data.playerColor = evnt.playerColor;
        slot.playerColor = PlayerManager.instance.colors[evnt.playerColor].color;
        slot.playerCostume = evnt.playerCostume;
    }

    public override void OnEvent(PlayerDrinkEvent evnt)
    {
        (GameManagerBase.instance as OnlineScoreScene)?.PlayerDrinkCallback(evnt);
    }

    public override void OnEvent(InitializePlayerDrink evnt)
    {
        (GameManagerBase.instance as OnlineScoreScene)?.InitializePlayerDrinkCallback(evnt);
    }

    public override void OnEvent(NInputState evnt)
    {
        if (KeyboardControl.instance != null)
        {
            KeyboardControl.instance.ReceiveInput(evnt);
        }
    }
}
