/*
 * Runs the online lobby, where up to four networked characters spawn, customise themselves and
 * ready up before a match. Start prepares the player slots differently on host and client, spawns
 * a Bolt character for each local player that has an online slot, and starts the waiting music.
 * SetupPlayer, an override of the base hook, attaches a setup panel to one spawned character,
 * indexed by its online slot. Update first fades the scene in. It then syncs each character's look
 * and input lock to its ready state and counts ready players. Once the host holds A it sets the
 * shared everyoneReadyServer flag, which drives a countdown into the chosen game mode, and a loot
 * box flow takes over the camera and lights while ProgressionManager reports one open.
 */
using UnityEngine;
using System.Collections.Generic;
using Bolt;
using Rewired;
using Chronos;
using UnityEngine.UI;

public class OnlineCharacterSetup : GameManagerBase
{
    public TMPro.TextMeshProUGUI ping;
    public TMPro.TextMeshProUGUI gameInfo;
    
    public GameObject uiPrefab;
    public GameSetupPopup gameSetup;
    public GameRulesController gameRules;

    public GameObject lights;
    public GameObject partyLights;
    public AudioSource waitingMusic;
    public AudioSource readyMusic;

    /// <summary>
    /// True only while the start countdown is running; every frame in which the start condition
    /// fails sets it back to false.
    /// </summary>
    public bool gameStarting = false;
    /// <summary>
    /// Seconds left before the server loads the match, counted on the Chronos global clock; it is
    /// reset to 5 on any frame in which the start condition fails.
    /// </summary>
    public float readyTimer = 5.0f;
    /// <summary>
    /// In SINGLEGAME this is the only game index toggled on; in ADVENTURE it is copied into
    /// GamesManager.numGames instead.
    /// </summary>
    public int minigameToPlay = 0;
    /// <summary>
    /// Used only in MINIGAMES mode, where it becomes the score needed to win.
    /// </summary>
    public int numGames = 8;

    public Image gauntletFader;
    public bool completedFullTransition;

    /// <summary>
    /// Holds the popup's visibility from the previous frame, so Update can catch the frame on which
    /// the popup closes.
    /// </summary>
    public bool setupVisibleLastFrame = false;
    public ServerInfoToken serverInfoToken;

    /// <summary>
    /// Indexed by online slot 0 to 3 and left null until SetupPlayer fills the slot; Update treats
    /// a null entry as an empty slot and destroys any panel left there.
    /// </summary>
    public List<GameObject> controllers = new List<GameObject>() { null, null, null, null };
    /// <summary>
    /// Setup panels, indexed by online slot in the same way as controllers.
    /// </summary>
    public List<PlayerSetupUI> uis = new List<PlayerSetupUI>() { null, null, null, null };
    /// <summary>
    /// Indexed by online index, so it needs an entry for every slot that SetupPlayer can receive.
    /// </summary>
    public List<Transform> uiPositions = new List<Transform>();

    /// <summary>
    /// localAttached counts panels built for slots mapped to a local player, and totalLocal counts
    /// the characters this machine spawned in Start; both are only logged.
    /// </summary>
    public int localAttached;
    public int totalLocal;

    public GameObject poofVfx;

    public Image waitForPlayersFader;
    public bool hostStarts;
    public GameObject hostStartsUI;
    public float hostStartsTimer = 0.5f;
    /// <summary>
    /// Set when a local player holds A after everyone is ready; cleared by Unready or whenever
    /// readiness is lost.
    /// </summary>
    public bool hostReady;
    /// <summary>
    /// Seconds that A has been held, per slot; a timer is zeroed only when it fires, so separate
    /// presses add together.
    /// </summary>
    public List<float> holdTimers = new List<float>() { 0.0f, 0.0f, 0.0f, 0.0f };
    /// <summary>
    /// Server-side edge detection, so host info is pushed only on the frame the shared ready flag
    /// changes.
    /// </summary>
    public bool everyoneReadyLastFrame = false;

    public Transform lootBoxSpawnPos;
    public Transform lootBoxCameraPos;
    public GameObject lootBoxPrefab;
    public GameObject lootBoxSpawned;
    public GameObject spawnVFX;
    public GameObject unlockVFX;
    public Transform hatPosL, hatPosR;
    /// <summary>
    /// Each frame the camera moves by elapsedTime * speed of the remaining distance; at 60 fps with
    /// a speed of 1 that is about 1/60 per frame, so it eases in rather than moving at a fixed
    /// speed.
    /// </summary>
    public float cameraLerpSpeed = 1.0f;
    public float hatLerpSpeed = 1.0f;
    public GameObject cameraContainer;
    public Transform cameraPos;

    public override void Start()
    {
        // Clearing the shared flag first means Update sees the lobby as not started until the host
        // confirms again.
        if (BoltNetwork.isServer)
        {
            PlayerManager.instance.networkData.state.everyoneReadyServer = false;
        }

        ProgressionManager.instance.openingLootBox = false;

        // First online entry: the server frees all four slots and maps local player i to online
        // slot i. For example, two local players give localToOnline[0]=0 and [1]=1. It then
        // publishes host info with that player count and clears the flag, so this branch runs only
        // once.
        if (NetworkManager.instance.needsFirstTimeOnlineSetup)
        {
            if (BoltNetwork.isServer)
            {
                for (int i = 0; i < 4; i++)
                {
                    PlayerManager.instance.players[i].isAssigned = false;
                }

                //Setup local to online
                for (int i = 0; i < PlayerManager.instance.localPlayers; ++i)
                {
                    PlayerManager.instance.localToOnline[i] = i;
                }

                PlayerManager.instance.UpdateLocalOnlineSettings();

                GamesManager.instance.ResetServerInfo();
                ServerInfoToken token = GamesManager.instance.GetServerInfoToken();
                token.numPlayers = PlayerManager.instance.localPlayers;
                PhotonPoller.UpdateHostInfo(token);
                NetworkManager.instance.needsFirstTimeOnlineSetup = false;

                hostStarts = true;
                hostStartsUI.gameObject.SetActive(false);
                PlayerManager.instance.networkData.state.everyoneReadyServer = false;
            }
        }
        else
        {
            // Later entries: the host keeps host-controlled starting and marks the game as not
            // started, and both host and client republish host info.
            if (BoltNetwork.isServer)
            {
                hostStarts = true;
                GamesManager.instance.gameStarted = false;
            }
            NetworkManager.instance.UpdateHostInfo();
        }

        // Clients treat all four slots as in play. On the server, each slot still unassigned in
        // the network state becomes a remote online slot, and the total becomes 4.
        if (BoltNetwork.isClient)
        {
            PlayerManager.instance.totalPlayers = 4;
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                if (!PlayerManager.instance.networkData.state.playerData[i].isAssigned)
                {
                    PlayerManager.instance.players[i].isLocal = false;
                    PlayerManager.instance.players[i].isOnline = true;
                    PlayerManager.instance.players[i].isAI = false;

                    //Connection changed, reset the server. 
                    PlayerManager.instance.networkData.state.playerData[0].ready = false;
                    PlayerManager.instance.networkData.state.everyoneReadyServer = false;

                    PlayerManager.instance.networkData.state.totalPlayers = 4;
                    PlayerManager.instance.totalPlayers = 4;
                }
            }
        }

        DLog.Log("OnlineCharacterSetup");
        GamesManager.instance.numGamesPlayed = 0;
        GamesManager.instance.online = true;
        StatsManager.instance.ResetGameStats();
        PlayerManager.instance.ResetPlayers();

        //Toggle all off
        for (int i = 0; i < 4; ++i)
        {
            // All four slots are switched off, then the first totalPlayers are switched on; with
            // totalPlayers 4, every slot is enabled.
            PlayerManager.instance.players[i].isEnabled = false;
        }

        //Toggle based on total
        for (int i = 0; i < PlayerManager.instance.totalPlayers; ++i)
        {
            PlayerManager.instance.players[i].isEnabled = true;
        }

        // Called after the enable flags and resets above, so the base setup sees the slots already
        // prepared.
        base.Start();

        DLog.Log("Name: " + NetworkManager.instance.steamUsername);

        // Every slot starts out replicating customizations, and the spawn loop below turns this
        // off for each slot this machine owns.
        for (int i = 0; i < 4; i++)
        {
            PlayerManager.instance.players[i].replicateCustomizations = true;
        }

        DLog.Log("LocalToOnline", Color.red);
        for (int i = 0; i < 4; i++)
        {
            DLog.Log("localToOnline[" + i + "] = " + PlayerManager.instance.localToOnline[i]);
        }

        //Spawn the players
        for (int i = 0; i < PlayerManager.instance.localToOnline.Count; ++i)
        {
            if (PlayerManager.instance.localToOnline[i] != -1)
            {
                DLog.Log("Creating Goober: Local: " + i + " - online: " + PlayerManager.instance.localToOnline[i]);
                Vector3 spawnPos = spawns[PlayerManager.instance.localToOnline[i]].transform.position;
                CharacterCustomization cc = new CharacterCustomization();
                cc.onlineIndex = PlayerManager.instance.localToOnline[i];
                BoltNetwork.Instantiate(BoltPrefabs.Goober, cc, spawnPos, spawns[PlayerManager.instance.localToOnline[i]].rotation);
                DLog.Log("Done instantiating, setting onlineIndex now");

                PlayerManager.instance.players[PlayerManager.instance.localToOnline[i]].replicateCustomizations = false;
                if (BoltNetwork.isServer)
                {
                    PlayerManager.instance.networkData.state.playerData[cc.onlineIndex].isAssigned = true;
                }

                totalLocal++;
            }
        }

        waitingMusic = AudioManager.instance.CreateMusic(AudioManager.instance.menuMusic, AudioManager.instance.menuMusicVolume, true).source;
        MusicVolume mv = waitingMusic.gameObject.AddComponent<MusicVolume>();
        mv.update = true;
        mv.Start();

        // Only the host sees the game setup popup; it resets players and games again and picks the
        // first game to play.
        if (BoltNetwork.isServer)
        {
            PlayerManager.instance.ResetPlayers();
            GamesManager.instance.ResetGames();
            GamesManager.instance.ChooseNextGame();
            gameSetup.gameObject.SetActive(true);
        }
        else
        {
            gameSetup.gameObject.SetActive(false);
        }

        ChatManager.instance.Activate();

        // The fader starts fully covering the scene at 1, and Update drains it by elapsed time.
        waitForPlayersFader.material.SetFloat("_Transition", 1.0f);
        waitForPlayersFader.transform.root.gameObject.SetActive(true);

        ProgressionManager.instance.ShowText();

    }

    
    /// <summary>
    /// Converts the selected mode into GamesManager settings. MINIGAMES enables every game and
    /// needs numGames points to win. SINGLEGAME enables only minigameToPlay and sets 10 rounds.
    /// GAUNTLET rolls a new random seed, and ADVENTURE uses minigameToPlay as the game count. Any
    /// other mode changes nothing.
    /// </summary>
    private void ApplyGameMode()
    {
        if (GamesManager.instance.gameMode == GameMode.MINIGAMES)
        {
            GamesManager.instance.scoreNeeded = numGames;
            GamesManager.instance.ToggleAllOn();
        }

        if (GamesManager.instance.gameMode == GameMode.SINGLEGAME)
        {
            Debug.Log("game: " + minigameToPlay);
            GamesManager.instance.ToggleAllOff();
            GamesManager.instance.ToggleOn(minigameToPlay);
            PlayerManager.instance.networkData.state.numRounds = 10;
        }
        
        if(GamesManager.instance.gameMode == GameMode.GAUNTLET)
        {
            GamesManager.instance.GetNewRandomSeed();
        }

        if (GamesManager.instance.gameMode == GameMode.ADVENTURE)
        {
            GamesManager.instance.numGames = minigameToPlay;
        }
    }

    /// <summary>
    /// Reads the mode from the network state as an int cast to GameMode. ApplyGameMode runs before
    /// the reset and the choice of game, so those calls see the toggles and counts it has just set.
    /// </summary>
    public void UpdateGameRules()
    {
		GamesManager.instance.gameMode = (GameMode)PlayerManager.instance.networkData.state.gameMode;
        ApplyGameMode();
		GamesManager.instance.ResetGames();
		GamesManager.instance.ChooseNextGame();
    }

    /// <summary>
    /// Builds the lobby panel for one spawned character and fills in its name, colour and hat from
    /// PlayerManager. The character is looked up by the onlineIndex parameter, but controllers and
    /// uis are indexed by the controller's own onlineIndex.
    /// </summary>
    public override void SetupPlayer(int onlineIndex)
    {
        DLog.Log("SetupPlayer::" + onlineIndex);
        PlayerManager.instance.LogPlayer(onlineIndex);
        base.SetupPlayer(onlineIndex);

        GameObject player = PlayerManager.instance.players[onlineIndex].player;

        //New UI
        NetworkedGooberController gooberController = player.GetComponent<NetworkedGooberController>();
        controllers[gooberController.onlineIndex] = player;

        int indexForUIPlacement = gooberController.onlineIndex;

        DLog.Log("Setting up player: online index:" + indexForUIPlacement);

        //Spawn UI for the player
        PlayerSetupUI gooberUI = GameObject.Instantiate(uiPrefab).GetComponent<PlayerSetupUI>();
        uis[indexForUIPlacement] = gooberUI;
        // The panel sits at its slot's UI anchor, offset by 0.28 on y and -1 on z.
        gooberUI.gameObject.transform.position = uiPositions[indexForUIPlacement].position + new Vector3(0.0f, 0.28f, -1.0f);

        bool isOwner = player.GetComponent<NetworkedGooberController>().entity.isOwner;
        gooberUI.Setup(indexForUIPlacement, gooberController.localIndex, isOwner);
        uis[indexForUIPlacement].playerName.text = uis[indexForUIPlacement].playerName.ConvertString(PlayerManager.instance.players[indexForUIPlacement].playerName);
        uis[indexForUIPlacement].playerColor = PlayerManager.instance.players[indexForUIPlacement].playerColorIndex;
        // The stored colour index also selects the display name from PlayerManager.colors; the hat
        // index does the same in costumes below.
        uis[indexForUIPlacement].color.text = PlayerManager.instance.colors[uis[indexForUIPlacement].playerColor].name;
        uis[indexForUIPlacement].playerHat = PlayerManager.instance.players[indexForUIPlacement].playerCostume;
        uis[indexForUIPlacement].head.text = PlayerManager.instance.costumes[uis[indexForUIPlacement].playerHat].name;

        //Setup the default look
        gooberController.GetComponentInChildren<LookAtTargetController>().strength = 0.0f;
        gooberController.doSpinRagdoll = true;
        gooberController.ragdollingGetUpDelay = 2.0f;

        //Show not ready UI
        int local = PlayerManager.instance.GetLocalFromOnline(indexForUIPlacement);
        // A value of -1 means no local player maps to this slot, so the panel shows "Loading..."
        // until Update sees the remote player ready; local slots start in the joined, not-ready
        // state.
        if (local == -1)
        {
            uis[indexForUIPlacement].join.text = "Loading...";
        }
        else
        {
            uis[indexForUIPlacement].Joined(false);
        }

        if (local != -1)
        {
            localAttached++;
        }

        PlayerManager.instance.LogPlayer(indexForUIPlacement);

    }

    public override void Update()
    {
        base.Update();
        // All timing in Update uses the Chronos "Global Time" clock, so scaling that clock also
        // scales the fade, the hold-to-start timer and the countdown.
        float elapsedTime = Chronos.Timekeeper.instance.Clock("Global Time").deltaTime;

        DLog.Log(string.Format("totalLocal " + totalLocal +  " - totalAttached " + localAttached));

		// The fade drains at one unit per second, so starting from 1 it clears after one second.
		// Until it reaches 0 the rest of Update is skipped: no ready checks, input or camera
		// easing.
		float f = waitForPlayersFader.material.GetFloat("_Transition");
		f -= elapsedTime;
		f = Mathf.Clamp01(f);
		waitForPlayersFader.material.SetFloat("_Transition", f);

		if (f != 0)
		{
			return;
		}        

        float pingToHost = 0.0f;
        // Clients show the server's PingNetwork multiplied by 1000 as milliseconds; the host shows
        // 0. Clients also refresh the enabled players every frame.
        if (BoltNetwork.isClient)
        {
            if (BoltNetwork.server != null)
            {
                pingToHost = BoltNetwork.server.PingNetwork * 1000.0f;
            }

            PlayerManager.instance.SetEnabledPlayers();
        }
        else
        {
            // On the host, every existing panel is disabled while the setup popup is visible.
            for (int i = 0; i < 4; i++)
            {
                if (gameSetup.visible)
                {
                    if (uis[i] != null)
                    {
                        uis[i].disabled = true;
                    }
                }
                else
                {
                    if (uis[i] != null)
                    {
                        uis[i].disabled = false;
                    }
                }
            }
        }

        // On the frame the popup goes from visible to hidden, each panel gets a 0.2 second input
        // delay.
        if (setupVisibleLastFrame && !gameSetup.visible)
        {
            for (int i = 0; i < 4; i++)
            {
                if (uis[i] != null)
                {
                    uis[i].inputDelay = 0.2f;
                }
            }
        }
        setupVisibleLastFrame = gameSetup.visible;

        ping.text = "Ping: " + Mathf.RoundToInt(pingToHost) + "ms";
        if (BoltNetwork.isServer)
        {
            ping.text += " (host)";
        }

        gameInfo.text = GamesManager.instance.GetGameSetupInfo();

        // The P key dumps every slot's state to the log, and O logs the four
        // replicateCustomizations flags.
        if (Input.GetKeyDown(KeyCode.P))
        {
            BoltConsole.Write("--- Logging player customization data ---");
            Debug.Log(" --- Logging player customization data --- ");
            for (int i = 0; i < 4; i++)
            {
                DLog.Log("OnlineIndex: " + i);
                DLog.Log("LocalIndex: " + PlayerManager.instance.GetLocalFromOnline(i));
                DLog.Log("Local: " + PlayerManager.instance.players[i].isLocal);
                DLog.Log("Online: " + PlayerManager.instance.players[i].isOnline);
                DLog.Log("Name: " + PlayerManager.instance.players[i].playerName);
                DLog.Log("Costume: " + PlayerManager.instance.players[i].playerCostume);
                DLog.Log("Colour: " + PlayerManager.instance.players[i].playerColorIndex);
                DLog.Log("isAI: " + PlayerManager.instance.players[i].isAI);
                DLog.Log("isEnabled: " + PlayerManager.instance.players[i].isEnabled);
                DLog.Log("is null: " + (PlayerManager.instance.players[i].player == null));
                DLog.Log("ReplicateCustomizations " + PlayerManager.instance.players[i].replicateCustomizations);
            }
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            DLog.Log(PlayerManager.instance.players[0].replicateCustomizations + " : " + PlayerManager.instance.players[1].replicateCustomizations + " : " + PlayerManager.instance.players[2].replicateCustomizations + " : " + PlayerManager.instance.players[3].replicateCustomizations + " : ");
        }


        //Check ready states
        for (int i = 0; i < 4; i++)
        {
            // For each occupied slot: a ready character gets its input and free movement back. An
            // unready one loses input, is steered back to its spawn point and faces -forward.
            // Colour is reapplied every frame, and the costume is reapplied only when its index
            // differs.
            if (controllers[i] != null)
            {
                if (PlayerManager.instance.players[i].isReady)
                {
                    controllers[i].GetComponent<ControllerLogicBase>().enableInput = true;
                    controllers[i].GetComponent<ControllerPlayer>().overrideMovement = false;
                    controllers[i].GetComponent<NetworkedGooberController>().overrideFacingDirection = false;
                }
                else
                {
                    controllers[i].GetComponent<ControllerLogicBase>().enableInput = false;
                    (controllers[i].GetComponent<NetworkedGooberController>().controller as ControllerPlayer).overrideMovement = true;
                    (controllers[i].GetComponent<NetworkedGooberController>().controller as ControllerPlayer).target = spawns[i];
                    controllers[i].GetComponent<NetworkedGooberController>().overrideFacingDirection = true;
                    controllers[i].GetComponent<NetworkedGooberController>().facingDirectionOverride = -Vector3.forward;
                }
                controllers[i].GetComponent<NetworkedGooberController>().model.SetColor(PlayerManager.instance.colors[PlayerManager.instance.players[i].playerColorIndex].color);

                if (controllers[i].GetComponent<NetworkedGooberController>().model.currentCostumeIndex != PlayerManager.instance.players[i].playerCostume)
                {
                    controllers[i].GetComponent<NetworkedGooberController>().model.ChangeCostume(i, PlayerManager.instance.players[i].playerCostume, false);
                }

                controllers[i].GetComponent<NetworkedGooberController>().model.SetColor(PlayerManager.instance.colors[PlayerManager.instance.players[i].playerColorIndex].color);

                //Detect not ready states
                if (PlayerManager.instance.players[i].isOnline)
                {
                    if (PlayerManager.instance.players[i].isReady)
                    {
                        uis[i].join.text = string.Empty;
                        uis[i].ready.isReady = true;
                        uis[i].ready.gameObject.SetActive(true);
                        uis[i].ready.isActive = true;
                    }
                    else
                    {
                        uis[i].join.text = "Loading...";
                        uis[i].ready.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (PlayerManager.instance.players[i].isReady)
                    {
                        PlayerManager.instance.players[i].replicateCustomizations = true;
                    }
                    else
                    {
                        PlayerManager.instance.players[i].replicateCustomizations = false;
                    }
                }
            }
            else
            {
                if (uis[i] != null)
                {
                    Destroy(uis[i].gameObject);
                }

                PlayerManager.instance.players[i].replicateCustomizations = true;
            }
        }

        //Start game logic
        bool ready = false;
        int total = 0;

        //Count players
        for (int i = 0; i < PlayerManager.instance.GetTotalAssigned(); i++)
        {
            if (PlayerManager.instance.players[i].isReady)
            {
                total++;
            }
        }

        //Check if everyone is ready
        if (total == PlayerManager.instance.GetTotalAssigned())
        {
            ready = true;
        }

        //Do we have a host whos controlling game start?
        if (hostStarts)
        {
            if (ready)
            {
                hostStartsUI.gameObject.SetActive(true);
                if (hostReady == false)
                {
                    ready = false;
                    PlayerManager.instance.networkData.state.everyoneReadyServer = false;
                    for (int i = 0; i < 4; i++)
                    {
                        if (PlayerManager.instance.players[i].isLocal)
                        {
                            bool a = ControllerInput.instance.GetButton("A", PlayerManager.instance.players[i].localPlayer);
                            if (a)
                            {
                                holdTimers[i] += elapsedTime;
                                if (holdTimers[i] > 0.5f)
                                {
                                    holdTimers[i] = 0.0f;
                                    hostReady = true;
                                    PlayerManager.instance.networkData.state.totalPlayers = PlayerManager.instance.GetTotalAssigned();
                                    hostStartsUI.gameObject.SetActive(false);
                                    PlayerManager.instance.networkData.state.everyoneReadyServer = true;
                                }
                            }

                        }
                    }
                }
                else
                {
                    hostStartsUI.gameObject.SetActive(false);
                }
            }
            else
            {
                // Losing readiness cancels a host confirmation and clears the shared flag, so the
                // host must hold A again.
                hostStartsUI.gameObject.SetActive(false);
                hostReady = false;
                PlayerManager.instance.networkData.state.everyoneReadyServer = false;
            }
        }
        else
        {
            hostStartsUI.gameObject.SetActive(false);
        }

        //Start the game, check at the end of loop
        if (PlayerManager.instance.networkData.state.everyoneReadyServer && ready)
        {
            // Party lights being off marks the first frame of the start. On that frame the ready
            // sound plays, the waiting music stops, and the host gives each local AI a valid name
            // and colour, choosing a random colour when its current one can't be used.
            if (partyLights.gameObject.activeSelf == false)
            {
                readyMusic = AudioManager.instance.PlayReadySound(Camera.main.transform.root).GetComponent<AudioSource>();
                waitingMusic.Stop();
                if (BoltNetwork.isServer)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (PlayerManager.instance.players[i].isAI && PlayerManager.instance.players[i].isLocal)
                        {
                            PlayerManager.instance.networkData.state.playerData[i].playerName = PlayerManager.instance.players[i].playerName;
                            if (!PlayerManager.instance.CanUseColor(i, PlayerManager.instance.networkData.state.playerData[i].playerColor))
                            {
                                PlayerManager.instance.networkData.state.playerData[i].playerColor = PlayerManager.instance.GetRandomColor(i);
                                PlayerManager.instance.players[i].playerColor = PlayerManager.instance.colors[PlayerManager.instance.networkData.state.playerData[i].playerColor].color;
                                BoltConsole.Write("Changed AI colour index: " + i);
                            }
                            else
                            {
                                BoltConsole.Write("Ai colour index is ok: " + i);
                            }
                        }
                    }
                }
            }

            partyLights.gameObject.SetActive(true);
            lights.gameObject.SetActive(false);

            // The countdown runs down on the global clock, and the setup popup is hidden while it
            // runs.
            readyTimer -= elapsedTime;
            gameStarting = true;
            gameSetup.gameObject.SetActive(false);
        }
        else
        {
            // When the start condition fails, the countdown resets to 5 and the host gets the
            // setup popup back.
            hostStartsTimer = 0.5f;

            if (BoltNetwork.isServer)
            {
                gameSetup.gameObject.SetActive(true);
            }
            
            readyTimer = 5.0f;
            gameStarting = false;

            // Party lights are still on here only on the first frame after a start is cancelled,
            // because they are switched off further down, so the ready sound is destroyed and the
            // waiting music resumes just once.
            if(!ProgressionManager.instance.openingLootBox && partyLights.gameObject.activeSelf)
            {
                DestroyImmediate(readyMusic.gameObject);
                waitingMusic.Play();
            }

            // While a loot box is open, party lighting is used, the rules are hidden, the camera
            // eases toward the loot box view and the hat models move between hatPosL and hatPosR.
            // An A press on any of the four controller indices tries CloseLootBox, and on success
            // the box is destroyed and normal lighting returns.
            if (ProgressionManager.instance.openingLootBox)
            {
                partyLights.gameObject.SetActive(true);
                lights.gameObject.SetActive(false);
                if (gameRules.rulesVisible)
                {
                    gameRules.HideRules();
                }

                cameraContainer.transform.position = Vector3.Lerp(cameraContainer.transform.position, lootBoxCameraPos.position, elapsedTime * cameraLerpSpeed);
                cameraContainer.transform.rotation = Quaternion.Slerp(cameraContainer.transform.rotation, lootBoxCameraPos.rotation, elapsedTime * cameraLerpSpeed);

                if (lootBoxSpawned != null)
                {
                    LootBox lb = lootBoxSpawned.GetComponent<LootBox>();
                    if (lb != null)
                    {
                        lb.UpdateModelPos(hatPosL, hatPosR, hatLerpSpeed);
                    }
                }

                for (int i = 0; i < 4; i++)
                {
                    if(ControllerInput.instance.GetButton("A", i) && ProgressionManager.instance.CloseLootBox(lootBoxSpawned.GetComponent<LootBox>()))
                    {
                        Destroy(lootBoxSpawned.gameObject);

                        partyLights.gameObject.SetActive(false);
                        lights.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                partyLights.gameObject.SetActive(false);
                lights.gameObject.SetActive(true);
            }

            // AI difficulty is reapplied on every frame in which the game isn't starting.
            PlayerManager.instance.SetAIDifficulty();
        }

        // Server only, once the countdown reaches zero and no load is in progress: it writes the
        // assigned total, sets up the AI and loads by mode. MINIGAMES and SINGLEGAME load the next
        // game, GAUNTLET loads gauntlet 0, and any other mode loads adventure. At normal clock
        // speed this happens 5 seconds after the start.
        if (readyTimer <= 0.0f && !TransitionManager.instance.isLoadingLevel && BoltNetwork.isServer)
        {
            PlayerManager.instance.networkData.state.totalPlayers = PlayerManager.instance.GetTotalAssigned();
            PlayerManager.instance.SetupAI();         

            if(GamesManager.instance.gameMode == GameMode.MINIGAMES || GamesManager.instance.gameMode == GameMode.SINGLEGAME)
            {
                GamesManager.instance.LoadNextGame();
            }
            else if(GamesManager.instance.gameMode== GameMode.GAUNTLET)
            {
                GamesManager.instance.LoadGauntlet(0);
            }
            else
            {
                GamesManager.instance.LoadAdventure();
            }
        }

        if (BoltNetwork.isServer && !TransitionManager.instance.isLoadingLevel)
        {
            // The shared flag is mirrored into gameStarted, and host info is republished only on
            // the frames where it changes.
            bool currentReady = PlayerManager.instance.networkData.state.everyoneReadyServer;
            if (everyoneReadyLastFrame != currentReady)
            {
                GamesManager.instance.gameStarted = currentReady;
                NetworkManager.instance.UpdateHostInfo();
            }

            everyoneReadyLastFrame = currentReady;
        }

        // The camera eases toward the lobby pose, or toward the loot box pose while one is open.
        if (!ProgressionManager.instance.openingLootBox)
        {
            cameraContainer.transform.position = Vector3.Lerp(cameraContainer.transform.position, cameraPos.position, elapsedTime * cameraLerpSpeed);
            cameraContainer.transform.rotation = Quaternion.Slerp(cameraContainer.transform.rotation, cameraPos.rotation, elapsedTime * cameraLerpSpeed);
        }
        else
        {
            cameraContainer.transform.position = Vector3.Lerp(cameraContainer.transform.position, lootBoxCameraPos.position, elapsedTime * cameraLerpSpeed);
            cameraContainer.transform.rotation = Quaternion.Slerp(cameraContainer.transform.rotation, lootBoxCameraPos.rotation, elapsedTime * cameraLerpSpeed);
        }
    }

    /// <summary>
    /// Spawns the loot box and its effect at the spawn point and keeps the box in lootBoxSpawned
    /// for Update to animate and close. The openingLootBox flag that Update checks is not set here.
    /// </summary>
    public void OpenLootBox()
    {
        lootBoxSpawned = Instantiate(lootBoxPrefab, lootBoxSpawnPos.position, lootBoxSpawnPos.rotation);
        Instantiate(spawnVFX, lootBoxSpawnPos.position, Quaternion.identity);
    }

    /// <summary>
    /// Sends one slot's colour index, costume index and name from PlayerManager as a Bolt event.
    /// </summary>
    public void CharacterChanged(int onlineIndex)
    {
        InitializePlayerDataCustomization evnt = InitializePlayerDataCustomization.Create();
        evnt.onlineIndex = onlineIndex;
        evnt.playerColor = PlayerManager.instance.players[onlineIndex].playerColorIndex;
        evnt.playerCostume = PlayerManager.instance.players[onlineIndex].playerCostume;
        evnt.playerName = PlayerManager.instance.players[onlineIndex].playerName;
        evnt.Send();
    }

    /// <summary>
    /// Sends the ready event for the slot. For a local slot it also sends the customization, taking
    /// the name as the raw string from the panel rather than from PlayerManager, so that slot must
    /// have a panel.
    /// </summary>
    public void Ready(int onlineIndex)
    {
        InitializePlayerDataReady initializePlayerDataReady = InitializePlayerDataReady.Create();
        initializePlayerDataReady.onlineIndex = onlineIndex;
        initializePlayerDataReady.Send();

        if (PlayerManager.instance.players[onlineIndex].isLocal)
        {
            //Save character data since ready state has been updated, similar to the character changed state
            InitializePlayerDataCustomization evnt = InitializePlayerDataCustomization.Create();
            evnt.onlineIndex = onlineIndex;
            evnt.playerColor = PlayerManager.instance.players[onlineIndex].playerColorIndex;
            evnt.playerCostume = PlayerManager.instance.players[onlineIndex].playerCostume;
            evnt.playerName = uis[onlineIndex].playerName.GetRawString();
            evnt.Send();
        }
    }

    public void Unready(int onlineIndex)
    {
        InitializePlayerDataUnready initializePlayerDataUnready = InitializePlayerDataUnready.Create();
        initializePlayerDataUnready.onlineIndex = onlineIndex;
        initializePlayerDataUnready.Send();

        // Clearing hostReady means that after anyone unreadies, the host has to hold A again to
        // start.
        hostReady = false;
        hostStartsTimer = 0.5f;
    }

    /// <summary>
    /// After the base handling, an entry into the "CouchAchievement" trigger by an object whose
    /// StringID is "Couch" sets the SpringCleaning stat and stores the stats; this repeats on every
    /// such entry.
    /// </summary>
    public override void ProcessTriggerEnter(GameObject caller, Collider other, string id)
    {
        base.ProcessTriggerEnter(caller, other, id);

        if(id == "CouchAchievement")
        {
            StringID sid = other.gameObject.transform.GetComponent<StringID>();
            if (sid != null)
            {
                if (sid.id == "Couch")
                {
                    DLog.Log("Spring cleaning!");
                    StatsManager.instance.SpringCleaning = true;
                    StatsManager.instance.StoreStats();
                }
            }
        }
    }

}
