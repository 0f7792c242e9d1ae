/*
 * Runs one player's character setup panel: each frame Update reads that player's controller
 * through GetButton and GetAxis, moves through a vertical menu (0 name, 1 color, 2 hat, 3 ready, 4
 * loot box), then redraws the labels. Choices are written into
 * PlayerManager.instance.players[onlineIndex] and reported to whichever setup manager is running,
 * OnlineCharacterSetup or CharacterSetupGame, through CharacterChanged, Ready and Unready. Setup
 * must run first so the indices are set, and Joined and Unjoin switch the panel and the slot's
 * enabled and AI flags. The color pickers step past color indices other players already hold.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSetupUI : MonoBehaviour
{
    public TextInput playerName;
    public TextMeshProUGUI color;
    public TextMeshProUGUI head;
    
    public TextMeshProUGUI join;

    public ReadyText ready;

    public TextMeshProUGUI loot;

    /// <summary>
    /// Index into PlayerManager.instance.players; every read and write of this player's data goes
    /// through it.
    /// </summary>
    public int onlineIndex;
    /// <summary>
    /// Controller index passed to ControllerInput; Joined treats -1 as no local controller.
    /// </summary>
    public int localIndex;

    /// <summary>
    /// Index into PlayerManager.instance.colors, kept in range with Mathf.Repeat wherever it is
    /// stepped.
    /// </summary>
    public int playerColor;
    /// <summary>
    /// Index into PlayerManager.instance.costumes; it can point at a locked hat, which blocks
    /// readying and leaving the hat row.
    /// </summary>
    public int playerHat;
    public bool joined;
    /// <summary>
    /// Selected row: 0 name, 1 color, 2 hat, 3 ready, 4 loot box; row 4 is reachable only while
    /// loot boxes remain.
    /// </summary>
    private int menuItem = 0;
    /// <summary>
    /// Input cooldown shared by GetButton and GetAxis: set to inputDelayTime on each accepted input
    /// and counted down in Update.
    /// </summary>
    public float inputDelay;
    /// <summary>
    /// Set by Setup for panels this client does not own; Update then returns before both input
    /// handling and the label redraw.
    /// </summary>
    public bool disabled = false;

    /// <summary>
    /// Update resets this to 0.2 every frame, so a value set elsewhere lasts only until the next
    /// frame.
    /// </summary>
    private float inputDelayTime = 0.2f;

    public Color unselectedColor = new Color(0.2f, 0.2f, 0.2f);

    public Color lootColor;
    public Color lootUnselectedColor;

    public bool isOwner = true;
    /// <summary>
    /// Grows without bound; Update uses it modulo 1 as the hue of the loot label.
    /// </summary>
    float hue = 0;
    public float hueSpeed = 1;

    /// <summary>
    /// Copies the name, the current color and the AI flag into the player's entry; a slot that has
    /// not joined is handed over as AI.
    /// </summary>
    public void Apply()
    {
        PlayerManager.instance.players[onlineIndex].playerName = playerName.GetRawString();
        PlayerManager.instance.players[onlineIndex].playerColor = PlayerManager.instance.colors[playerColor].color;
        PlayerManager.instance.players[onlineIndex].isAI = !joined;
    }
    public void Update()
    {
        // The % 1 keeps the hue in 0..1, e.g. hue 2.3 gives 0.3, so the loot label cycles through
        // the spectrum once per 1/hueSpeed seconds.
        hue += Time.deltaTime * hueSpeed;

        lootUnselectedColor = Color.HSVToRGB(hue % 1, 1, 1);

        loot.text = "Open Loot Box" + " (" + ProgressionManager.instance.GetCurrentLootboxes() + ")";


        inputDelayTime = 0.2f;
        // Counts the cooldown down before any input is read this frame, so an input accepted 0.2 s
        // ago is let through again.
        inputDelay -= Time.deltaTime;

        if (disabled)
        {
            return;
        }

        // Before joining, A joins and B leaves the setup screen; the return skips the label redraw
        // below.
        if (!joined)
        {
            if (GetButton("A"))
            {
                Joined();
            }

            if(GetButton("B"))
            {
                BackMenu();
            }

            return;
        }
        else
        {
            if (menuItem == 0)
            {
                // While the name editor is open, A or B only closes it and the stick does nothing.
                if (playerName.isActive)
                {
                    if(GetButton("B") || GetButton("A"))
                    {
                        playerName.isActive = false;
                    }
                }
                else
                {
                    HandleIndexChange();

                    // Leaving with B is offered only offline; online players stay joined.
                    if (GetButton("B") && !GamesManager.instance.online)
                    {
                        Unjoin();
                    }
                }
            }
            else if (menuItem == 1)
            {

                // GetAxis returns 0 below 0.75 or during the cooldown, so each accepted push steps
                // the color once; left (-0.75 or less) calls ChangeColor(true), which steps the
                // index down.
                float t = GetAxis("Left Stick X");

                if (t <= -0.75f)
                {
                    ChangeColor(true);
                    UpdateColor();

                    AudioManager.instance.PlayUIRollover(Camera.main.transform, 0.5f);
                }
                else if (t >= 0.75f)
                {
                    AudioManager.instance.PlayUIRollover(Camera.main.transform, 0.5f);
                    
                    ChangeColor(false);
                    UpdateColor();
                }

                HandleIndexChange();

                if (GetButton("B") && !GamesManager.instance.online)
                {
                    Unjoin();
                }
            }
            else if (menuItem == 2)
            {
                float t = GetAxis("Left Stick X");

                if (t <= -0.75f)
                {
                    ChangeHead(true);
                    AudioManager.instance.PlayUIRollover(Camera.main.transform, 0.5f);

                    UpdateColor();
                }
                else if (t >= 0.75f)
                {
                    ChangeHead(false);
                    AudioManager.instance.PlayUIRollover(Camera.main.transform, 0.5f);

                    UpdateColor();
                }

                // The stick can leave the hat row only when the shown hat is unlocked, so a player
                // cannot move on with a locked hat selected.
                if (PlayerManager.instance.isHatUnlocked(playerHat))
                {
                    HandleIndexChange();
                }

                if (GetButton("B") && !GamesManager.instance.online)
                {
                    Unjoin();
                }
            }
            else if (menuItem == 3)
            {

                // Called every frame the ready row is selected, except while a loot box is
                // opening.
                if(!ProgressionManager.instance.openingLootBox)
                {
                    GameRulesController.instance.ShowRules();
                }

                if(!ready.isReady)
                {


                    HandleIndexChange();

                    if(GetButton("B") && !GamesManager.instance.online)
                    {
                        Unjoin();
                    }

                    // Readying needs an unlocked hat; the name and slot are saved before the
                    // manager is told.
                    if(GetButton("A") && PlayerManager.instance.isHatUnlocked(playerHat))
                    {
                        ready.isReady = true;

                        string name = playerName.GetRawString();
                        SaveManager.instance.SavePlayer(onlineIndex, localIndex, name);
                        SaveManager.instance.Save();
                        
                        // Exact type match, so a subclass of either manager gets no Ready call.
                        if(GameManagerBase.instance.GetType() == typeof(OnlineCharacterSetup))
                        {
                            (GameManagerBase.instance as OnlineCharacterSetup).Ready(onlineIndex);
                        }
                        else if(GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
                        {
                            // Only the offline setup writes the name into the network state before
                            // readying.
                            PlayerManager.instance.networkData.state.playerData[onlineIndex].playerName = name;
                            (GameManagerBase.instance as CharacterSetupGame).Ready(onlineIndex);
                        }
                    }
                }
                else
                {
                    // Unlike the other B actions, unreadying is allowed online too.
                    if(GetButton("B"))
                    {
                        ready.isReady = false;

                        if(GameManagerBase.instance.GetType() == typeof(OnlineCharacterSetup))
                        {
                            (GameManagerBase.instance as OnlineCharacterSetup).Unready(onlineIndex);
                        }
                        else if(GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
                        {
                            (GameManagerBase.instance as CharacterSetupGame).Unready(onlineIndex);
                        }

                        DLog.Log("UnReady");
                    }
                }
            }
            else if (menuItem == 4)
            {
                HandleIndexChange();

                // Opening a box moves the selection to the ready row and hides the button once the
                // count reaches 0.
                if(GetButton("A"))
                {
                    menuItem = 3;
                    ProgressionManager.instance.OpenLootBox();

                    if (ProgressionManager.instance.GetCurrentLootboxes() == 0)
                    {
                        loot.gameObject.SetActive(false);
                    }
                }
            }
        }


        // The selected color row shows arrows and full white; otherwise just the name in
        // unselectedColor.
        if(menuItem == 1)
        {
            color.GetComponent<TextMeshProUGUI>().color = Color.white;
            color.GetComponent<TextMeshProUGUI>().text = "< " + PlayerManager.instance.colors[playerColor].name + " >";
        }
        else
        {
            color.GetComponent<TextMeshProUGUI>().color = unselectedColor;
            color.GetComponent<TextMeshProUGUI>().text = "" + PlayerManager.instance.colors[playerColor].name + "";
        }


        if(menuItem == 3)
        {
            ready.isActive = true;
        }
        else
        {
            ready.isActive = false;
        }

        head.text = PlayerManager.instance.costumes[PlayerManager.instance.players[onlineIndex].playerCostume].name + " <sprite=11>";
        // Hat row as rich text: a locked hat's name is tinted with unselectedColor and gets the
        // sprite icon, and the outer arrows appear only while the row is selected.
        if (menuItem == 2)
        {
            head.GetComponent<TextMeshProUGUI>().color = Color.white;

            string hexUnselected = "#FFFFFF";
            string doIconUnselected = "";

            if(!PlayerManager.instance.isHatUnlocked(playerHat))
            {
                hexUnselected = ColorTypeConverter.ToRGBHex(unselectedColor);
                doIconUnselected = "<sprite=11>";
            }
            head.GetComponent<TextMeshProUGUI>().text = "< <" + hexUnselected + ">" + PlayerManager.instance.costumes[playerHat].name + "</color>" + " " + doIconUnselected + ">";
        }
        else
        {
            head.GetComponent<TextMeshProUGUI>().color = unselectedColor;
            string hexUnselected = ColorTypeConverter.ToRGBHex(unselectedColor);

            string doIconUnselected = "";

            if(!PlayerManager.instance.isHatUnlocked(playerHat))
            {
                doIconUnselected = "<sprite=11>";
            }

            head.GetComponent<TextMeshProUGUI>().text = "<" + hexUnselected + ">" + PlayerManager.instance.costumes[playerHat].name + "</color>" + " " + doIconUnselected + "";
        }

        // The loot label keeps lootColor when selected and cycles through the rainbow color
        // otherwise.
        if(menuItem == 4)
        {
            loot.GetComponent<TextMeshProUGUI>().color = lootColor;
        }
        else
        {
            loot.GetComponent<TextMeshProUGUI>().color = lootUnselectedColor;
        }



        // This second A check runs after the row handling; if A was accepted earlier this frame,
        // inputDelay is 0.2, above the 0.18 limit, so closing the editor at the name row does not
        // reopen it in the same frame.
        if (menuItem == 0)
        {
            playerName.isOver = true;
            
            if(!playerName.isActive && GetButton("A"))
            {
                playerName.Activate();
            }
        }
        else
        {
            playerName.isOver = false;
        }


        // A ready player hides the editable widgets; otherwise they are shown again.
        if (joined)
        {
            if (ready.isReady)
            {
                playerName.gameObject.SetActive(false);
                color.gameObject.SetActive(false);
                head.gameObject.SetActive(false);

                loot.gameObject.SetActive(false);
            }
            else
            {
                playerName.gameObject.SetActive(true);
                color.gameObject.SetActive(true);
                head.gameObject.SetActive(true);

                // Only the first local player gets the loot button: onlineIndex 0 offline, local
                // index 0 online. With no boxes left this branch leaves its visibility as it was.
                if(NetworkManager.instance.isSinglePlayer)
                {
                    if(onlineIndex == 0)
                    {
                        if (ProgressionManager.instance.GetCurrentLootboxes() > 0)
                        {
                            loot.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        loot.gameObject.SetActive(false);
                    }
                }
                else
                {

                    if (PlayerManager.instance.GetLocalFromOnline(onlineIndex) == 0)
                    {
                        if (ProgressionManager.instance.GetCurrentLootboxes() > 0)
                        {
                            loot.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        loot.gameObject.SetActive(false);
                    }
                }
            }


        }

    }

    /// <summary>
    /// Does nothing unless the running manager is CharacterSetupGame.
    /// </summary>
    public void BackMenu()
    {
        if(GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
        {
            (GameManagerBase.instance as CharacterSetupGame).BackMenu();
        }
    }

    /// <summary>
    /// Stick up (0.75 or more) moves the selection up by decreasing menuItem, and stick down
    /// increases it. Mathf.Repeat wraps over 5 rows while loot boxes remain, else 4: with 4 rows,
    /// -1 becomes 3 and 4 becomes 0.
    /// </summary>
    void HandleIndexChange()
    {
        float v = 0;

        v = GetAxis("Left Stick Y");

        if (v >= 0.75f)
        {
            menuItem--;
            AudioManager.instance.PlayUIRollover(Camera.main.transform, 0.5f);
        }
        else if (v <= -0.75f)
        {
            menuItem++;
            AudioManager.instance.PlayUIRollover(Camera.main.transform, 0.5f);
        }

        if (ProgressionManager.instance.GetCurrentLootboxes() > 0)
        {
            menuItem = (int)Mathf.Repeat(menuItem, 5);
        }
        else
        {
            menuItem = (int)Mathf.Repeat(menuItem, 4);
        }
    }

    /// <summary>
    /// Inspector context menu entries; both step backwards because they pass true.
    /// </summary>
    [ContextMenu("Next Hat")]
    public void NextHeadEditor()
    {
        ChangeHead(true);
    }

    [ContextMenu("Next Color")]
    public void NextColorEditor()
    {
        ChangeColor(true);
    }

    /// <summary>
    /// up=true steps -1. Wraps over the costume list without checking unlocks, applies the costume
    /// to the player's model, sets its color and notifies the manager.
    /// </summary>
    void ChangeHead(bool up)
    {
        int idx = up ? -1 : 1;

        playerHat += idx;
        playerHat = (int)Mathf.Repeat(playerHat,PlayerManager.instance.costumes.Count);

        Debug.Log("Changing head for onlineIndex: " + PlayerManager.instance.localToOnline[localIndex]);

        PlayerManager.instance.players[onlineIndex].playerCostume = playerHat;
        PlayerManager.instance.players[onlineIndex].player.GetComponent<NetworkedGooberController>().model.ChangeCostume(onlineIndex, playerHat, false);

        PlayerManager.instance.players[onlineIndex].player.GetComponent<NetworkedGooberController>().model.characterColor = PlayerManager.instance.colors[playerColor].color; 

        if (GameManagerBase.instance.GetType() == typeof(OnlineCharacterSetup))
        {
            (GameManagerBase.instance as OnlineCharacterSetup).CharacterChanged(onlineIndex);
        }
        else if (GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
        {
            (GameManagerBase.instance as CharacterSetupGame).CharacterChanged(onlineIndex);
        }
    }

    /// <summary>
    /// Re-applies the current hat without stepping and without touching the model color.
    /// </summary>
    public void UpdateHead()
    {
        Debug.Log("Changing head for onlineIndex: " + PlayerManager.instance.localToOnline[localIndex]);

        PlayerManager.instance.players[onlineIndex].playerCostume = playerHat;
        PlayerManager.instance.players[onlineIndex].player.GetComponent<NetworkedGooberController>().model.ChangeCostume(onlineIndex, playerHat, false);

        if (GameManagerBase.instance.GetType() == typeof(OnlineCharacterSetup))
        {
            (GameManagerBase.instance as OnlineCharacterSetup).CharacterChanged(onlineIndex);
        }
        else if (GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
        {
            (GameManagerBase.instance as CharacterSetupGame).CharacterChanged(onlineIndex);
        }
    }

    /// <summary>
    /// Steps one index in the chosen direction, then keeps stepping the same way until no other
    /// enabled, non-AI player with a spawned object holds that index. Example with 8 colors: index
    /// 2, up=false gives 3; if another player holds 3, it moves on to 4.
    /// </summary>
    void ChangeColor(bool up)
    {
        int idx = up ? -1 : 1;

        playerColor += idx;
        playerColor = (int)Mathf.Repeat(playerColor, PlayerManager.instance.colors.Count);

        bool ok = true;

        do
        {
            ok = true;

            for (int i = 0; i < PlayerManager.instance.totalPlayers; i++)
            {
                if (i != onlineIndex && PlayerManager.instance.players[i].isEnabled && !PlayerManager.instance.players[i].isAI && PlayerManager.instance.players[i].player != null && playerColor == PlayerManager.instance.players[i].playerColorIndex)
                {
                    ok = false;
                }
            }


            if (!ok)
            {
                playerColor += idx;
                playerColor = (int)Mathf.Repeat(playerColor, PlayerManager.instance.colors.Count);
            }

        } while (!ok);

        // Both the index and the resolved Color are stored before the manager is notified.
        PlayerManager.instance.players[onlineIndex].playerColorIndex = playerColor;
        PlayerManager.instance.players[onlineIndex].playerColor = PlayerManager.instance.colors[playerColor].color;

        if (GameManagerBase.instance.GetType() == typeof(OnlineCharacterSetup))
        {
            (GameManagerBase.instance as OnlineCharacterSetup).CharacterChanged(onlineIndex);
        }
        else if (GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
        {
            (GameManagerBase.instance as CharacterSetupGame).CharacterChanged(onlineIndex);
        }
    }

    /// <summary>
    /// Pushes the current index and its Color without any conflict check.
    /// </summary>
    public void UpdateColor()
    {
        PlayerManager.instance.players[onlineIndex].playerColorIndex = playerColor;
        PlayerManager.instance.players[onlineIndex].playerColor = PlayerManager.instance.colors[playerColor].color;

        if (GameManagerBase.instance.GetType() == typeof(OnlineCharacterSetup))
        {
            (GameManagerBase.instance as OnlineCharacterSetup).CharacterChanged(onlineIndex);
        }
        else if (GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
        {
            (GameManagerBase.instance as CharacterSetupGame).CharacterChanged(onlineIndex);
        }
    }

    /// <summary>
    /// The parameter hides the field; other players are compared against the parameter while the
    /// field playerColor is changed. It keeps the current color if free, else steps forward (+1).
    /// Only the index is written; the Color entry is left for UpdateColor.
    /// </summary>
    public void ChangeColorIfNotValid(int onlineIndex)
    {
        bool up = false;
        int idx = up ? -1 : 1;

        playerColor = (int)Mathf.Repeat(playerColor, PlayerManager.instance.colors.Count);

        bool ok = true;

        do
        {
            ok = true;

            for (int i = 0; i < PlayerManager.instance.totalPlayers; i++)
            {
                if (i != onlineIndex && PlayerManager.instance.players[i].isEnabled && !PlayerManager.instance.players[i].isAI && PlayerManager.instance.players[i].player != null && playerColor == PlayerManager.instance.players[i].playerColorIndex)
                {
                    ok = false;
                }
            }


            if (!ok)
            {
                playerColor += idx;
                playerColor = (int)Mathf.Repeat(playerColor, PlayerManager.instance.colors.Count);
            }

        } while (!ok);

        PlayerManager.instance.players[onlineIndex].playerColorIndex = playerColor;
        

        if (GameManagerBase.instance.GetType() == typeof(OnlineCharacterSetup))
        {
            (GameManagerBase.instance as OnlineCharacterSetup).CharacterChanged(onlineIndex);
        }
        else if (GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
        {
            (GameManagerBase.instance as CharacterSetupGame).CharacterChanged(onlineIndex);
        }
    }

    /// <summary>
    /// Looks at the first four slots; any AI or disabled slot sharing this player's color index is
    /// told to move to a color no slot holds, through its panel in CharacterSetupGame.uis.
    /// </summary>
    public void ChangeColorForDisabledOrAI(int onlineIndex)
    {
        for (int i = 0; i < 4; i++)
        {
            if (PlayerManager.instance.players[i].isAI || !PlayerManager.instance.players[i].isEnabled)
            {
                if (PlayerManager.instance.players[i].playerColorIndex == PlayerManager.instance.players[onlineIndex].playerColorIndex)
                {
                    if (GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
                    {
                        (GameManagerBase.instance as CharacterSetupGame).uis[i].ChangeColorIfNotValidAgainstEveryone();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Same as ChangeColorForDisabledOrAI, but also covers slots with no player object, and on the
    /// server reassigns through OnlineCharacterSetup.uis where a player object exists.
    /// </summary>
    public void ChangeColorForDisabledOrAIOrMissingPlayer(int onlineIndex)
    {
        for (int i = 0; i < 4; i++)
        {
            // The player field prints whether the player object is null.
            DLog.Log(string.Format("i: {0} isEnabled: {1} isAI: {2} player: {3}", i, PlayerManager.instance.players[i].isEnabled, PlayerManager.instance.players[i].isAI, PlayerManager.instance.players[i].player == null));

            if (PlayerManager.instance.players[i].isAI || !PlayerManager.instance.players[i].isEnabled || PlayerManager.instance.players[i].player == null)
            {
                if (PlayerManager.instance.players[i].playerColorIndex == PlayerManager.instance.players[onlineIndex].playerColorIndex)
                {
                    if (GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
                    {
                        (GameManagerBase.instance as CharacterSetupGame).uis[i].ChangeColorIfNotValidAgainstEveryone();
                    }

                    if (BoltNetwork.isServer)
                    {
                        if (GameManagerBase.instance.GetType() == typeof(OnlineCharacterSetup))
                        {
                            if (PlayerManager.instance.players[i].player != null)
                            {
                                (GameManagerBase.instance as OnlineCharacterSetup).uis[i].ChangeColorIfNotValidAgainstEveryone();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks against all four slots whatever their enabled or AI state, stepping forward until the
    /// index is unique. The manager can be notified three times, here and again inside UpdateHead
    /// and UpdateColor.
    /// </summary>
    public void ChangeColorIfNotValidAgainstEveryone()
    {
        bool up = false;
        int idx = up ? -1 : 1;

        playerColor = (int)Mathf.Repeat(playerColor, PlayerManager.instance.colors.Count);

        bool isValid = true;

        do
        {
            isValid = true;

            for (int i = 0; i < 4; i++)
            {
                if (i != onlineIndex && playerColor == PlayerManager.instance.players[i].playerColorIndex)
                {
                    isValid = false;
                }
            }


            if (!isValid)
            {
                playerColor += idx;
                playerColor = (int)Mathf.Repeat(playerColor, PlayerManager.instance.colors.Count);
            }

        } while (!isValid);

        PlayerManager.instance.players[onlineIndex].playerColorIndex = playerColor;


        if (GameManagerBase.instance.GetType() == typeof(OnlineCharacterSetup))
        {
            (GameManagerBase.instance as OnlineCharacterSetup).CharacterChanged(onlineIndex);
        }
        else if (GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
        {
            (GameManagerBase.instance as CharacterSetupGame).CharacterChanged(onlineIndex);
        }

        UpdateHead();
        UpdateColor();
    }

    bool GetButton(string buttonName)
    {
        // All buttons are blocked while a loot box is opening or its close delay runs.
        if(ProgressionManager.instance.openingLootBox || ProgressionManager.instance.closeLootBoxInputDelay > 0)
        {
            return false;
        }

        if (buttonName == "A")
        {
            // A is accepted once the cooldown is at or below 0.18, about 0.02 s after the last
            // accepted input, and plays the click sound; other buttons wait for the full cooldown.
            if(inputDelay > 0.18)
            {
                return false;
            }

            if (ControllerInput.instance.GetButtonDown(buttonName, localIndex))
            {
                inputDelay = inputDelayTime;
                AudioManager.instance.PlayUIClick(Camera.main.transform); return true;
            }

            return false;
        }
        else
        {
            if (inputDelay > 0)
            {
                return false;
            }

            if (ControllerInput.instance.GetButtonDown(buttonName, localIndex))
            {
                inputDelay = inputDelayTime;
                
                return true;
            }
        }

        return false;
    }

    float GetAxis(string axisName)
    {

        // Stick input is ignored while the quit menu is open; buttons are not.
        if(QuitGameMenu.instance != null && QuitGameMenu.on)
        {
            return 0;
        }


        if (inputDelay > 0)
        {
            return 0;
        }

        // The raw value is returned only at a magnitude of 0.75 or more, and that restarts the
        // cooldown; a held stick therefore repeats about every 0.2 s, around 12 frames at 60 fps.
        if (Mathf.Abs(ControllerInput.instance.GetAxis(axisName, localIndex)) >= 0.75f)
        {
            inputDelay = inputDelayTime;
            return ControllerInput.instance.GetAxis(axisName, localIndex);
        }

        return 0;
    }

    /// <summary>
    /// Panels for players this client does not own are disabled so Update ignores input; only owned
    /// panels set up the name field.
    /// </summary>
    public void Setup(int online, int local, bool isOwner = true)
    {
        this.isOwner = isOwner;

        if(!isOwner)
        {
            disabled = true;
        }

        onlineIndex = online;
        localIndex = local;

        if(isOwner)
        {
            playerName.Setup(online, local);
        }
        else
        {
            join.GetComponent<SetLocalizedText>().cycleInputs = false;
        }

        
        Debug.Log("PlayerSetupUI Done: " + online + " : " + local + " : " + isOwner);
    }

    /// <summary>
    /// Marks the slot joined, loads saved or default customization, shows the widgets, makes the
    /// slot a human player, then resolves color conflicts and, online, sends the local player's
    /// choices.
    /// </summary>
    public void Joined(bool doSound = true)
    {
        joined = true;
        join.gameObject.SetActive(false);
        playerName.gameObject.SetActive(true);

        DLog.Log("Joined [" + onlineIndex + "] : isLocal: " + localIndex + " isOwner: " + isOwner);

        // Offline the saved data is keyed by onlineIndex; with none, a random name is used
        // (CharacterSetupGame only) and the hat resets to 0.
        if(NetworkManager.instance.isSinglePlayer)
        {
            if (PlayerManager.instance.GetSavedCustomizationNameIsNull(onlineIndex))
            {
                DLog.Log("Player [" + onlineIndex + "] joined and has no customization savedata, loading defaults");

                if(GameManagerBase.instance != null && GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
                {
                    playerName.text = playerName.ConvertString(PlayerManager.instance.GetRandomName());
                }
                
                PlayerManager.instance.players[onlineIndex].playerCostume = 0;
                playerHat = 0;
            }
            else
            {
                DLog.Log("Player [" + onlineIndex + "] joined and has customization savedata, loading it now");
                PlayerManager.instance.players[onlineIndex].playerName = PlayerManager.instance.GetSavedCustomizationName(onlineIndex);
                playerName.text = playerName.ConvertString(PlayerManager.instance.players[onlineIndex].playerName);

                PlayerManager.instance.players[onlineIndex].playerColorIndex = PlayerManager.instance.GetSavedCustomizationColor(onlineIndex);
                PlayerManager.instance.players[onlineIndex].playerCostume = PlayerManager.instance.GetSavedCustomizationHat(onlineIndex);

                playerHat = PlayerManager.instance.players[onlineIndex].playerCostume;

                playerColor = PlayerManager.instance.players[onlineIndex].playerColorIndex;
            }
        }
        else
        {
            // Online the saved data is keyed by the local index; -1 means no local controller, so
            // saved data is skipped.
            int idx = PlayerManager.instance.GetLocalFromOnline(onlineIndex);

            // A local player's customizations are not taken from replication.
            if(PlayerManager.instance.players[onlineIndex].isLocal)
            {
                PlayerManager.instance.players[onlineIndex].replicateCustomizations = false;
            }

            if (idx != -1)
            {
                if (PlayerManager.instance.GetSavedCustomizationNameIsNull(idx))
                {
                    DLog.Log("Player [" + idx + ":" + onlineIndex + "] joined and has no customization savedata, loading defaults for online");

                    if (GameManagerBase.instance != null && GameManagerBase.instance.GetType() == typeof(CharacterSetupGame))
                    {
                        playerName.text = playerName.ConvertString(PlayerManager.instance.GetRandomName());
                    }

                    PlayerManager.instance.players[onlineIndex].playerCostume = 0;
                    playerHat = 0;
                }
                else
                {
                    DLog.Log("Player [" + idx + ":" + onlineIndex + "] joined and has customization savedata, loading it now for online");

                    if (idx != -1)
                    {
                        PlayerManager.instance.players[onlineIndex].playerName = PlayerManager.instance.GetSavedCustomizationName(idx);
                        playerName.text = playerName.ConvertString(PlayerManager.instance.players[onlineIndex].playerName);

                        //set you indexes for the character customizations
                        PlayerManager.instance.players[onlineIndex].playerColorIndex = PlayerManager.instance.GetSavedCustomizationColor(idx);
                        PlayerManager.instance.players[onlineIndex].playerCostume = PlayerManager.instance.GetSavedCustomizationHat(idx);
                        
                        //set your local var
                        playerHat = PlayerManager.instance.players[onlineIndex].playerCostume;
                        
                        playerColor = PlayerManager.instance.players[onlineIndex].playerColorIndex;
                        //set visuals
                        UpdateHead();
                        ChangeColorIfNotValid(onlineIndex);
                        UpdateColor();
                    }
                }
            }
        }

        playerName.UpdateText();

        color.gameObject.SetActive(true);
        head.gameObject.SetActive(true);
        ready.gameObject.SetActive(true);

        if (ProgressionManager.instance.GetCurrentLootboxes() > 0)
        {
            loot.gameObject.SetActive(true);
        }

        if (doSound)
        {
            AudioManager.instance.PlayUIGetPoints(Camera.main.transform);
        }

        PlayerManager.instance.players[onlineIndex].isEnabled = true;
        PlayerManager.instance.players[onlineIndex].isAI = false;

        // A locked hat starts the player on the hat row so it must be changed before readying.
        if(!PlayerManager.instance.isHatUnlocked(playerHat))
        {
            menuItem = 2;
        }

        // Offline this player's color is fixed first, then AI or disabled slots sharing it are
        // moved.
        if(NetworkManager.instance.isSinglePlayer)
        {
            ChangeColorIfNotValid(onlineIndex);
            UpdateHead();
            ChangeColorForDisabledOrAI(onlineIndex);
        }
        else
        {
            if(localIndex != -1)
            {
                UpdateHead();
                ChangeColorIfNotValid(onlineIndex);
                // The manager's conflict result overrides the color chosen just above, and
                // UpdateColor then pushes it.
                playerColor = PlayerManager.instance.SolveColorConflicts(onlineIndex);
                UpdateColor();
            }

            // Only the local owner sends its choices in a network event.
            if(PlayerManager.instance.players[onlineIndex].isLocal)
            {
                InitializePlayerDataCustomization data = InitializePlayerDataCustomization.Create();
                data.onlineIndex = onlineIndex;
                data.playerColor = playerColor;
                data.playerCostume = playerHat;
                data.playerName = playerName.GetRawString();

                data.Send();
            }

            if(BoltNetwork.isClient)
            {
                UpdateColor();
            }
        }



        // Hides the loot button even if it was shown above; Update shows it again on the next
        // frame when its rules allow.
        loot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reverses Joined: back to the join prompt and the name row, not ready, and the slot becomes
    /// disabled and AI.
    /// </summary>
    public void Unjoin()
    {
        DLog.Log("Unjoin");
        joined = false;

        menuItem = 0;

        join.gameObject.SetActive(true);
        playerName.gameObject.SetActive(false);
        color.gameObject.SetActive(false);
        head.gameObject.SetActive(false);
        ready.gameObject.SetActive(false);
        loot.gameObject.SetActive(false);

        ready.isReady = false;

        AudioManager.instance.PlayUILosePoints(Camera.main.transform);

        PlayerManager.instance.players[onlineIndex].isEnabled = false;
        PlayerManager.instance.players[onlineIndex].isAI = true;
    }
}
