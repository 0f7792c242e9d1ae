using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Experience and loot boxes. A box unlocks a locked costume; it opens in the lobby and closes on
/// A once it has been open for closeDelay.
/// </summary>
public class ProgressionManager : MonoBehaviour
{
    public static ProgressionManager instance;

    public int exp;
    public int expPerLootBox = 5000;
    public int lootBoxes = 1;
    public bool openingLootBox;
    public float openTime;
    public float closeDelay = 0.5f;
    /// <summary>
    /// After a close, panel input waits this long so the closing A does not act on a panel.
    /// </summary>
    public float closeLootBoxInputDelay;
    public TMPro.TextMeshProUGUI text;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        openTime += Time.deltaTime;
        closeLootBoxInputDelay -= Time.deltaTime;
    }

    /// <summary>
    /// A loot box is earned for every expPerLootBox experience.
    /// </summary>
    public void AddExp(int amount)
    {
        lootBoxes += (exp % expPerLootBox + amount) / expPerLootBox;
        exp += amount;
        ShowText();
    }

    public int GetCurrentLootboxes()
    {
        return lootBoxes;
    }

    public void OpenLootBox()
    {
        if (lootBoxes <= 0 || openingLootBox)
        {
            return;
        }
        lootBoxes--;
        openingLootBox = true;
        openTime = 0;
        List<Costume> locked = PlayerManager.instance.costumes.FindAll(c => !c.unlocked);
        if (locked.Count > 0)
        {
            locked[Random.Range(0, locked.Count)].unlocked = true;
        }
        OnlineCharacterSetup lobby = GameManagerBase.instance as OnlineCharacterSetup;
        if (lobby != null)
        {
            lobby.OpenLootBox();
        }
    }

    public bool CloseLootBox(LootBox box)
    {
        if (!openingLootBox || openTime < closeDelay)
        {
            return false;
        }
        openingLootBox = false;
        closeLootBoxInputDelay = 0.2f;
        return true;
    }

    public void ShowText()
    {
        if (text != null)
        {
            text.text = "EXP " + exp + " - Loot Boxes " + lootBoxes;
        }
    }
}
