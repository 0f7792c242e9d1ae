/*
 * Runs the between-rounds score screen of a networked party game. It counts each player's round
 * points onto their total and raises coloured podiums to match, then either celebrates an overall
 * winner or collects ready votes before the next game loads. Start lays out spawns, podiums and
 * labels for the player count and picks the lowest scorers. Update then walks through fixed phases
 * each frame, returning early until each phase completes. In hydration mode the server broadcasts
 * the drinker list, and each drinker's confirmation comes back as an event whose callback clears a
 * per-slot flag that Update polls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RootMotion.FinalIK;
using Bolt;
using UdpKit;
using Chronos;

public class OnlineScoreScene : GameManagerBase {

    /// <summary>
    /// Label that Update rewrites every frame with the round-trip time in milliseconds; on the host
    /// it always reads 0 and is suffixed with "(host)".
    /// </summary>
    public TMPro.TextMeshProUGUI ping;
    public TMPro.TextMeshProUGUI gameInfo;

    /// <summary>
    /// Prompt animation started at most once, guarded by pressReadyDone, when the screen reaches
    /// the ready-vote phase or a tie.
    /// </summary>
    public MovementSequencer pressReady;
    public bool pressReadyDone;

    public List<GameObject> podiums;
    /// <summary>
    /// Progress from 0 to 1 of the score count-up for the player currently animating. It is shared
    /// by all players because only one player animates at a time, and it resets to 0 when that
    /// player's count finishes.
    /// </summary>
    public float scoreLerp;
    public float scoreLerpSpeed;

    /// <summary>
    /// Set once every enabled player's displayed score equals score + gameScore; from then on
    /// Update moves past the count-up phase.
    /// </summary>
    public bool doneScores;

    public GameObject lights;
    public GameObject partyLights;
    public bool startedWinnerText;
    public TMPro.TextMeshProUGUI winnerNameText;
    public MovementSequencer winnerText;
    public bool playedWinMusic;

    public float lerpSpeed;

    /// <summary>
    /// Player objects indexed by the onlineIndex of their NetworkedGooberController, filled in
    /// SetupPlayer; slots stay null for seats with no player.
    /// </summary>
    public List<GameObject> controllers = new List<GameObject> {
        null, null, null, null
    };

    /// <summary>
    /// Seconds that each local player has held A since a fresh press; compared against
    /// readyThreshold to toggle ready.
    /// </summary>
    public List<float> holdTimers = new List<float> { 0f, 0f, 0f, 0f };
    /// <summary>
    /// True only after a fresh A press and cleared on release or after a toggle, so one continuous
    /// hold toggles ready at most once.
    /// </summary>
    public List<bool> canToggle = new List<bool> { false, false, false, false };
    /// <summary>
    /// Hold time in seconds that must be exceeded; with 0.5, a hold reaching 0.52 s toggles ready
    /// and a 0.4 s tap does nothing.
    /// </summary>
    public float readyThreshold = 0.5f;


    public List<TMPro.TextMeshProUGUI> readyTexts = new List<TMPro.TextMeshProUGUI> {
        null, null, null, null
    };

    public List<TMPro.TextMeshProUGUI> winsText = new List<TMPro.TextMeshProUGUI> {
        null, null, null, null
    };

    /// <summary>
    /// Seconds Update waits, after the ping and game-info labels are refreshed, before any score,
    /// drink or ready logic runs.
    /// </summary>
    public float waitTimer = 3f;

    /// <summary>
    /// Index chosen by GetWinner once SomeoneWon is true and Tie is false; it stays -1 before that.
    /// </summary>
    public int winner = -1;
    public GameObject tiebreaker;
    public AudioSource menuMusic;

    /// <summary>
    /// Camera root position captured in Start, used as the target the camera lerps back to after
    /// the drinking close-ups.
    /// </summary>
    Vector3 cameraPos;

    /// <summary>
    /// True when every counted player ties for the lowest round score and more than one is
    /// involved; it switches the drink phase to a single shared popup where all drinkers drink
    /// together.
    /// </summary>
    public bool allDrink;

    public float distanceFromFace = 1f;

    /// <summary>
    /// Per-slot flag for players who must drink this round. The server sets it in Start, every peer
    /// overwrites it from InitializePlayerDrink, and Update clears each slot as its drinker
    /// finishes.
    /// </summary>
    public List<bool> doDrink = new List<bool> { false, false, false, false };

    public GameObject drinkPrefab;
    /// <summary>
    /// Live instance of drinkPrefab for the drinker being shown; null whenever no single-drinker
    /// popup is on screen.
    /// </summary>
    GameObject _drinkPrefab;
    public GameObject drinkAllPrefab;
    /// <summary>
    /// Live instance of drinkAllPrefab, created once in the all-drink branch and destroyed when no
    /// slot in doDrink is left set.
    /// </summary>
    GameObject _drinkAllPrefab;
    /// <summary>
    /// Per-slot latch: true until the StartDrinking trigger has been fired for that player, so the
    /// trigger fires only once.
    /// </summary>
    public List<bool> drinkingAnim = new List<bool> { true, true, true, true };
    /// <summary>
    /// Stays true in hydration mode until the drink list event arrives; InitializedGame and Update
    /// both hold back while it is set.
    /// </summary>
    public bool waitingForDrinkList = true;
    /// <summary>
    /// Per-slot flag meaning that this drinker has not yet confirmed. PlayerDrinkCallback clears
    /// it, and Update treats a cleared slot as done drinking.
    /// </summary>
    public List<bool> waitingForDrinker = new List<bool> { false, false, false, false };

    public bool forcedGameRules;
    public GameRulesController gameRules;

    /// <summary>
    /// Latch so the server builds and sends the drink list only once, on the first frame every
    /// player is attached.
    /// </summary>
    public bool initializedDrink;

    /// <summary>
    /// Latch so the server adds the round scores into the networked totals only once, even though
    /// the all-ready branch is reached on several frames.
    /// </summary>
    public bool hasAddedScores;

    public GameObject confetti;
    /// <summary>
    /// Latch so an AI minigame winner gets at most one random chat line on this screen.
    /// </summary>
    public bool aiTalked;

    public override void Awake() {
        base.Awake();
        // Readiness predicate handed to the base manager; in hydration mode it reports ready only
        // after the drink list has been received.
        condition = InitializedGame;
        Debug.Log("Awake online score scene");
        // Both branches toggle the chat; single player also deactivates it afterwards.
        if (NetworkManager.instance.isSinglePlayer) {
            ChatManager.instance.ToggleOffOn();
            ChatManager.instance.Deactivate();
        } else {
            ChatManager.instance.ToggleOffOn();
        }
    }

    /// <summary>
    /// Outside hydration mode this is always true; inside it, it flips to true once
    /// InitializePlayerDrinkCallback, or Start outside hydration, clears waitingForDrinkList.
    /// </summary>
    public bool InitializedGame() {
        if (OptionsManager.instance.hydrationMode) {
            return !waitingForDrinkList;
        }

        return true;
    }

    /// <summary>
    /// Sets up the screen before base.Start runs. It rearranges spawns so fewer players stand
    /// centred, picks the lowest scorers for hydration mode, and places and colours the podiums and
    /// score labels from each player's score before this round.
    /// </summary>
    public override void Start() {
        QuitGameMenu.instance.Setup(!NetworkManager.instance.isSinglePlayer);
        GamesManager.instance.numGamesPlayed += 1;
        ProgressionManager.instance.openingLootBox = false;
        cameraPos = Camera.main.transform.root.transform.position;

        // With two players, slots 1 and 2 are copied into 0 and 1. With three, all four spawns
        // shift by half the gap between spawn 0 and spawn 1. One player keeps the layout.
        int n = PlayerManager.instance.allPlayers;
        if (n == 1) {
            //Nothing
        } else if (n == 2) {
            spawns[0].transform.position = spawns[1].transform.position;
            spawns[0].transform.rotation = spawns[1].transform.rotation;

            spawns[1].transform.position = spawns[2].transform.position;
            spawns[1].transform.rotation = spawns[2].transform.rotation;
        } else if (n == 3) {
            Vector3 dir = (spawns[1].transform.position - spawns[0].transform.position);
            for (int i = 0; i < 4; i++) {
                spawns[i].transform.position += (dir / 2);
            }

        }


        // base.Start runs after the spawn transforms are moved, so any placement it does uses the
        // adjusted positions.
        base.Start();

        for (int i = 0; i < 4; i++) {
            readyTexts[i].gameObject.SetActive(false);
        }

        // Only the host picks the next game and clears the networked ready and doneDrink flags and
        // the dead state for all four slots.
        if (BoltNetwork.isServer) {
            GamesManager.instance.ChooseNextGame();
            for (int i = 0; i < 4; i++) {
                PlayerManager.instance.networkData.state.playerData[i].ready = false;
                PlayerManager.instance.networkData.state.playerData[i].doneDrink = false;
                PlayerManager.instance.players[i].isDead = false;
            }
        }

        //Check for who has the least amount of points
        List<int> lowestList = new List<int>();
        // A player counts as lowest when no other enabled human has a strictly smaller gameScore,
        // so ties all qualify. With human scores 300, 100 and 100, the two 100s are added. AI and
        // disabled slots are skipped on both sides, so they can never be chosen.
        for (int i = 0; i < 4; i++) {
            if (PlayerManager.instance.players[i].isAI || !PlayerManager.instance.players[i].isEnabled) {
                continue;
            }

            bool isLowest = true;
            for (int j = 0; j < 4; j++) {
                if (i == j) {
                    continue;
                }

                if (PlayerManager.instance.players[j].isAI || !PlayerManager.instance.players[j].isEnabled) {
                    continue;
                }
                if (PlayerManager.instance.players[j].gameScore < PlayerManager.instance.players[i].gameScore) {
                    isLowest = false;
                }
            }
            if (isLowest) {
                lowestList.Add(i);
            }
        }

        // Only the host marks drinkers here; clients get their list from
        // InitializePlayerDrinkCallback.
        if (BoltNetwork.isServer) {
            for (int i = 0; i < lowestList.Count; i++) {
                doDrink[lowestList[i]] = true;
            }
        }

        // Example: three players where all three scored 0 gives lowestList.Count 3, which equals
        // totalPlayers, so allDrink becomes true. A single lowest player never triggers it.
        int totalOnes = PlayerManager.instance.totalPlayers;
        if (totalOnes == lowestList.Count && lowestList.Count != 1) {
            allDrink = true;
        }

        for (int i = 0; i < 4; i++) {
            podiums[i].gameObject.SetActive(false);
            readyTexts[i].gameObject.SetActive(false);
            winsText[i].gameObject.SetActive(false);

            // The displayed score starts at the total from before this round, so Update can count
            // up from score to score + gameScore.
            PlayerManager.instance.players[i].displayedScore = PlayerManager.instance.players[i].score;
            // The "0000" format pads to four digits, so 250 shows as "0250".
            winsText[i].text = string.Format("{0}", PlayerManager.instance.players[i].displayedScore.ToString("0000"));
            BoltConsole.Write("set wins text: " + i + "to: " + PlayerManager.instance.players[i].displayedScore);
        }

        // Only the first allPlayers podiums are shown, each moved under its spawn while keeping
        // its own height, tinted and scaled to the player's current total.
        for (int i = 0, count = PlayerManager.instance.allPlayers; i < count; i++) {
            podiums[i].gameObject.SetActive(true);
            podiums[i].GetComponent<Renderer>().material.color = PlayerManager.instance.players[i].playerColor;
            Vector3 p = spawns[i].transform.position;
            p.y = podiums[i].transform.position.y;
            podiums[i].transform.position = p;
            winsText[i].color = PlayerManager.instance.players[i].playerColor;
            SetPodiumHeight(i, PlayerManager.instance.players[i].score);
        }

        // posOffset is a third of the span from label 0 to label 3. The fewer-player cases shift
        // labels by 1.5, 1 or 0.5 of it, which centres the group when the four labels are evenly
        // spaced.
        Vector3 p1 = winsText[0].transform.position;
        Vector3 p2 = winsText[3].transform.position;
        Vector3 posOffset = (p2 - p1) / 3;
        Vector3 offsetHalf = posOffset / 2;

        if (n == 1) {
            winsText[0].gameObject.SetActive(true);
            readyTexts[0].gameObject.SetActive(false);

            winsText[0].transform.position += (posOffset + offsetHalf);
            readyTexts[0].transform.position += (posOffset + offsetHalf);
        } else if (n == 2) {
            winsText[0].gameObject.SetActive(true);
            readyTexts[0].gameObject.SetActive(false);

            winsText[0].transform.position += (posOffset);
            readyTexts[0].transform.position += (posOffset);

            winsText[1].gameObject.SetActive(true);
            readyTexts[1].gameObject.SetActive(false);

            winsText[1].transform.position += (posOffset);
            readyTexts[1].transform.position += (posOffset);
        } else if (n == 3) {
            winsText[0].gameObject.SetActive(true);
            readyTexts[0].gameObject.SetActive(false);

            winsText[0].transform.position += (offsetHalf);
            readyTexts[0].transform.position += (offsetHalf);

            winsText[1].gameObject.SetActive(true);
            readyTexts[1].gameObject.SetActive(false);

            winsText[1].transform.position += (offsetHalf);
            readyTexts[1].transform.position += (offsetHalf);

            winsText[2].gameObject.SetActive(true);
            readyTexts[2].gameObject.SetActive(false);

            winsText[2].transform.position += (offsetHalf);
            readyTexts[2].transform.position += (offsetHalf);
        } else {
            winsText[0].gameObject.SetActive(true);
            readyTexts[0].gameObject.SetActive(false);

            winsText[1].gameObject.SetActive(true);
            readyTexts[1].gameObject.SetActive(false);

            winsText[2].gameObject.SetActive(true);
            readyTexts[2].gameObject.SetActive(false);

            winsText[3].gameObject.SetActive(true);
            readyTexts[3].gameObject.SetActive(false);
        }

        // The looping menu track is parented to this scene object, and the winner branch stops it
        // before the fanfare.
        menuMusic = AudioManager.instance.CreateMusic(AudioManager.instance.menuMusic, AudioManager.instance.menuMusicVolume * AudioManager.instance.gameMusicVolume, true).source;
        menuMusic.gameObject.transform.parent = transform;


        // Outside hydration mode nothing is waited for, so the drink list wait is cleared right
        // away.
        if (!OptionsManager.instance.hydrationMode) {
            waitingForDrinkList = false;
        }

        ProgressionManager.instance.ShowText();
    }

    /// <summary>
    /// Runs on receipt of PlayerDrinkEvent and marks that slot as finished; Update then stops the
    /// animation and hides that player's marker.
    /// </summary>
    public void PlayerDrinkCallback(PlayerDrinkEvent e) {
        BoltConsole.Write("PlayerDrinkCallback: " + e.onlineIndex);
        Debug.Log("Player drink callback: " + e.onlineIndex);
        waitingForDrinker[e.onlineIndex] = false;
    }

    /// <summary>
    /// Sent when a local drinker presses A. The wait flag is cleared only in PlayerDrinkCallback,
    /// not here.
    /// </summary>
    public void SendPlayerDrinkEvent(int onlineIndex) {
        var ev = PlayerDrinkEvent.Create();
        BoltConsole.Write("SendPlayerDrinkEvent: " + onlineIndex);
        Debug.Log("Send player drink event: " + onlineIndex);
        ev.onlineIndex = onlineIndex;
        ev.Send();
    }

    /// <summary>
    /// Applies the host's drink list. It copies each flag into doDrink and also into
    /// waitingForDrinker, so every listed player must confirm. It then clears the drink-all stat
    /// for every player left off the list.
    /// </summary>
    public void InitializePlayerDrinkCallback(InitializePlayerDrink e) {
        waitingForDrinkList = false;
        BoltConsole.Write("-----------------------Recieved InitPlayerDrinkCallback");
        BoltConsole.Write(e.playerOne + " : " + e.playerTwo + " : " + e.playerThree + " : " + e.playerFour);

        doDrink[0] = e.playerOne;
        doDrink[1] = e.playerTwo;
        doDrink[2] = e.playerThree;
        doDrink[3] = e.playerFour;

        waitingForDrinker[0] = e.playerOne;
        waitingForDrinker[1] = e.playerTwo;
        waitingForDrinker[2] = e.playerThree;
        waitingForDrinker[3] = e.playerFour;


        Debug.Log("-----------------------Recieved InitPlayerDrinkCallback");
        Debug.Log(e.playerOne + " : " + e.playerTwo + " : " + e.playerThree + " : " + e.playerFour);

        // A player left off this round's list loses the all-rounds flag; the winner branch unlocks
        // the matching reward only for flags still set.
        if (!e.playerOne) { StatsManager.instance.PlayerOneDrankAll = false; }
        if (!e.playerTwo) { StatsManager.instance.PlayerTwoDrankAll = false; }
        if (!e.playerThree) { StatsManager.instance.PlayerThreeDrankAll = false; }
        if (!e.playerFour) { StatsManager.instance.PlayerFourDrankAll = false; }
    }

    /// <summary>
    /// Re-applies colour, label text, hidden ready text and podium height for every player from
    /// displayedScore.
    /// </summary>
    public void SetScoreText() {
        for (int i = 0; i < PlayerManager.instance.players.Count; i++) {
            winsText[i].color = PlayerManager.instance.players[i].playerColor;
            winsText[i].text = string.Format("{0}", PlayerManager.instance.players[i].displayedScore.ToString("0000"));
            readyTexts[i].gameObject.SetActive(false);
            podiums[i].GetComponent<Renderer>().material.color = PlayerManager.instance.players[i].playerColor;
            SetPodiumHeight(i, PlayerManager.instance.players[i].displayedScore);
        }
    }

    /// <summary>
    /// Podium height grows linearly to a Y scale of 2 at the target. With scoreNeeded 5000 and
    /// value 2500 the scale is (1, 1, 1); at 0 the podium is flat.
    /// </summary>
    public void SetPodiumHeight(int player, float value) {
        podiums[player].transform.localScale = new Vector3(1, 2f * value / GamesManager.instance.scoreNeeded, 1);
    }

    /// <summary>
    /// Each spawned player gets spin-ragdoll on, a 2 s get-up delay and input off; input is
    /// switched back on in Update once the drink phase is past.
    /// </summary>
    public override void SetupPlayer(int onlineIndex) {
        base.SetupPlayer(onlineIndex);

        GameObject player = PlayerManager.instance.players[onlineIndex].player;
        NetworkedGooberController goober = player.GetComponent<NetworkedGooberController>();
        controllers[goober.onlineIndex] = player;
        goober.doSpinRagdoll = true;
        goober.ragdollingGetUpDelay = 2f;
        goober.controller.enableInput = false;
    }

    /// <summary>
    /// Runs each frame as a chain of phases, where each unfinished phase returns early. The order
    /// is: drink list broadcast, ping, start delay, score count-up, drinking, then either the
    /// winner celebration or ready voting, which ends by loading the next game.
    /// </summary>
    public override void Update() {

        // The drink list is built only after every player is attached, so AI and disabled slots
        // are known. AI and empty slots never wait for a confirmation.
        if (numAttached == PlayerManager.instance.allPlayers && OptionsManager.instance.hydrationMode) {
            if (BoltNetwork.isServer && !initializedDrink) {
                for (int i = 0; i < 4; i++) {
                    if (PlayerManager.instance.players[i].isEnabled) {
                        if (PlayerManager.instance.players[i].isAI) {
                            waitingForDrinker[i] = false;
                        } else {
                            waitingForDrinker[i] = true;
                        }
                    } else {
                        waitingForDrinker[i] = false;
                    }
                }
                initializedDrink = true;
                BoltConsole.Write("Sent InitializePlayerDrink Event");
                InitializePlayerDrink evnt = InitializePlayerDrink.Create();
                evnt.playerOne = doDrink[0];
                evnt.playerTwo = doDrink[1];
                evnt.playerThree = doDrink[2];
                evnt.playerFour = doDrink[3];
                evnt.Send();

                Debug.Log("Sent drink list: " + doDrink[0] + " : " + doDrink[1] + " : " + doDrink[2] + " : " + doDrink[3]);
                Debug.Log("isServer: " + BoltNetwork.isServer);
            }
        }

        base.Update();
        float dt = Timekeeper.instance.Clock("Global Time").deltaTime;

        inputDelay -= dt;

        float ping = 0.0f;

        if (BoltNetwork.isClient) {
            if (BoltNetwork.server != null) {
                // PingNetwork is in seconds, so 0.045 becomes "Ping: 45ms". The host has no server
                // connection and shows 0.
                ping = BoltNetwork.server.PingNetwork * 1000f;
            }
        }

        this.ping.text = "Ping: " + Mathf.RoundToInt(ping) + "ms";

        if (BoltNetwork.isServer) {
            this.ping.text += " (host)";
        }


        gameInfo.text = GamesManager.instance.GetGameSetupInfo();

        // Nothing below runs until the initial delay elapses, and nothing runs while a level load
        // is in progress.
        if (waitTimer > 0f) {
            waitTimer -= dt;

            return;
        }

        if (TransitionManager.instance.isLoadingLevel) {
            return;
        }


        // Animates one player at a time: the first enabled player whose displayed score still
        // differs from score + gameScore is stepped and the frame returns. doneScores is set only
        // on a frame where every player already matches.
        if (!doneScores) {
            for (int i = 0; i < PlayerManager.instance.players.Count; i++) {
                if (!PlayerManager.instance.players[i].isEnabled) {
                    continue;
                }

                if (PlayerManager.instance.players[i].displayedScore != PlayerManager.instance.players[i].score + PlayerManager.instance.players[i].gameScore) {

                    // The podium's audio source gates the popup, so a popup is created only on
                    // frames where that sound is not playing.
                    if (!podiums[i].GetComponent<AudioSource>().isPlaying) {
                        scoresText.CreatePopupEvent(PlayerManager.instance.players[i].gameScore, i);
                        podiums[i].GetComponent<AudioSource>().Play();
                    }

                    // With scoreLerpSpeed 0.5 each player's count takes 2 s. For score 1000 and
                    // gameScore 500, at scoreLerp 0.4 the display shows 1200.
                    scoreLerp += dt * scoreLerpSpeed;
                    PlayerManager.instance.players[i].displayedScore = (int)Mathf.Lerp(PlayerManager.instance.players[i].score, PlayerManager.instance.players[i].score + PlayerManager.instance.players[i].gameScore, Mathf.Clamp01(scoreLerp));

                    if (scoreLerp >= 1f) {
                        // Snaps to the exact total so the inequality above stops matching, then
                        // resets the shared progress for the next player.
                        PlayerManager.instance.players[i].displayedScore = PlayerManager.instance.players[i].score + PlayerManager.instance.players[i].gameScore;
                        scoreLerp = 0f;

                        // Experience is granted only to a human who has a local controller index
                        // on this machine, once per count-up.
                        int localIndex = PlayerManager.instance.GetLocalFromOnline(i);
                        if (localIndex != -1 && !PlayerManager.instance.players[i].isAI) {
                            ProgressionManager.instance.AddExp(PlayerManager.instance.players[i].gameScore);
                        }
                    }

                    SetPodiumHeight(i, PlayerManager.instance.players[i].displayedScore);
                    winsText[i].text = string.Format("{0}", PlayerManager.instance.players[i].displayedScore.ToString("0000"));
                    return;
                } else {
                    SetPodiumHeight(i, PlayerManager.instance.players[i].displayedScore);
                    winsText[i].text = string.Format("{0}", PlayerManager.instance.players[i].displayedScore.ToString("0000"));
                    podiums[i].GetComponent<AudioSource>().Stop();
                }


            }
            doneScores = true;
        } else {
            for (int i = 0; i < 4; i++) {
                winsText[i].text = string.Format("{0}", PlayerManager.instance.players[i].displayedScore.ToString("0000"));
            }
            // Only the host rolls the AI chat line, and at most once, when an AI scored highest in
            // this minigame.
            if (BoltNetwork.isServer) {
                int minigameWinner = GetMinigameWinner();
                if (minigameWinner != -1) {
                    if (PlayerManager.instance.players[minigameWinner].isAI && !aiTalked) {
                        if (UnityEngine.Random.value < ChatManager.instance.randomChanceAiSpeak) {
                            ChatManager.instance.SendChatMessage(minigameWinner, ChatManager.instance.aiWords[UnityEngine.Random.Range(0, ChatManager.instance.aiWords.Count)]);
                        }
                        aiTalked = true;
                    }
                }
            }
        }

        // The drinking phase runs only while no one has reached the target; its branches return
        // until all drinkers have finished.
        if (OptionsManager.instance.hydrationMode && !SomeoneWon()) {

            if (waitingForDrinkList) {
                return;
            }

            for (int i = 0; i < 4; i++) {
                winsText[i].gameObject.SetActive(false);
            }

            // Shared popup: each drinker has a coloured marker. Each marker is hidden when that
            // player's confirmation arrives, and the popup is destroyed once every doDrink slot is
            // clear.
            if (allDrink) {
                if (_drinkAllPrefab == null) {
                    _drinkAllPrefab = Instantiate(drinkAllPrefab);
                    HydrationModePopup j = _drinkAllPrefab.GetComponent<HydrationModePopup>();
                    j.p1.color = PlayerManager.instance.players[0].playerColor;
                    j.p2.color = PlayerManager.instance.players[1].playerColor;
                    j.p3.color = PlayerManager.instance.players[2].playerColor;
                    j.p4.color = PlayerManager.instance.players[3].playerColor;

                    if (!doDrink[0]) { j.p1.gameObject.SetActive(false); }
                    if (!doDrink[1]) { j.p2.gameObject.SetActive(false); }
                    if (!doDrink[2]) { j.p3.gameObject.SetActive(false); }
                    if (!doDrink[3]) { j.p4.gameObject.SetActive(false); }
                }


                for (int i = 0; i < 4; i++) {
                    if (drinkingAnim[i] && doDrink[i]) {
                        // LookAtIK weight is set to 0 while drinking and back to 1 afterwards, so
                        // head tracking does not fight the drinking animation.
                        controllers[i].GetComponent<NetworkedGooberController>().anim.SetTrigger("StartDrinking");

                        LookAtIK look = controllers[i].GetComponent<LookAtIK>();
                        if (look != null) {
                            look.solver.IKPositionWeight = 0f;
                        }

                        drinkingAnim[i] = false;
                    }

                    if (doDrink[i]) {

                        // Only the machine that owns the player reads its A button; the resulting
                        // event clears waitingForDrinker on receipt, which completes the player on
                        // a later frame.
                        if (waitingForDrinker[i] && PlayerManager.instance.players[i].isLocal && ControllerInput.instance.GetButtonDown("A", PlayerManager.instance.players[i].localPlayer)) {
                            SendPlayerDrinkEvent(i);
                        }

                        if (!waitingForDrinker[i]) {

                            if (_drinkAllPrefab != null) {
                                HydrationModePopup j = _drinkAllPrefab.GetComponent<HydrationModePopup>();
                                switch (i) {
                                    case 0:
                                        j.p1.gameObject.SetActive(false);
                                        break;
                                    case 1:
                                        j.p2.gameObject.SetActive(false);
                                        break;
                                    case 2:
                                        j.p3.gameObject.SetActive(false);
                                        break;
                                    case 3:
                                        j.p4.gameObject.SetActive(false);
                                        break;

                                }
                            }

                            LookAtIK look = controllers[i].GetComponent<LookAtIK>();
                            if (look != null) {
                                look.solver.IKPositionWeight = 1f;
                            }

                            controllers[i].GetComponent<NetworkedGooberController>().anim.SetTrigger("StopDrinking");
                            doDrink[i] = false;
                        }
                    }

                }

                // c stays true only when no slot still has to drink; until then the frame returns
                // here.
                bool c = true;
                for (int i = 0; i < 4; i++) {
                    if (doDrink[i]) {
                        c = false;
                    }
                }

                if (!c) {
                    return;
                } else {

                    if (_drinkAllPrefab != null) {
                        Destroy(_drinkAllPrefab);
                    }

                }
            } else {
                // One drinker at a time in slot order: the camera flies to the first listed
                // player, and the frame returns until that player is done. The next drinker is
                // handled on later frames.
                for (int i = 0; i < 4; i++) {
                    if (doDrink[i]) {
                        if (_drinkPrefab == null) {
                            _drinkPrefab = Instantiate(drinkPrefab);
                            _drinkPrefab.GetComponent<HydrationModePopup>().text.text = PlayerManager.instance.players[i].playerName;
                            _drinkPrefab.GetComponent<HydrationModePopup>().text.color = PlayerManager.instance.players[i].playerColor;
                        }


                        // AI players are skipped here, so they never play the drinking animation.
                        if (drinkingAnim[i] && !PlayerManager.instance.players[i].isAI) {
                            controllers[i].GetComponent<NetworkedGooberController>().anim.SetTrigger("StartDrinking");

                            LookAtIK look = controllers[i].GetComponent<LookAtIK>();
                            if (look != null) {
                                look.solver.IKPositionWeight = 0f;
                            }

                            drinkingAnim[i] = false;
                        }

                        // Camera target is half of distanceFromFace along -Z from the head bone
                        // and 1 unit above it, since subtracting up times -1 adds 1.
                        Vector3 pos = PlayerManager.instance.players[i].player.GetComponent<CharacterModel>().headBone.transform.position;
                        pos -= Vector3.forward * distanceFromFace * 0.5f;
                        pos -= Vector3.up * -1f;

                        Camera.main.GetComponent<CameraContainer>().container.transform.position = Vector3.Lerp(Camera.main.GetComponent<CameraContainer>().container.transform.position, pos, Timekeeper.instance.Clock("Global Time").deltaTime * lerpSpeed);
                        // After a drinker finishes, inputDelay is set to 0.4 s, which holds off
                        // reading the next drinker's press and ending their turn.
                        if (inputDelay <= 0f) {
                            if (!waitingForDrinker[i]) {
                                doDrink[i] = false;
                                controllers[i].GetComponent<NetworkedGooberController>().anim.SetTrigger("StopDrinking");

                                LookAtIK look = controllers[i].GetComponent<LookAtIK>();
                                if (look != null) {
                                    look.solver.IKPositionWeight = 1f;
                                }

                                if (_drinkPrefab != null) {
                                    DestroyImmediate(_drinkPrefab);
                                }
                                inputDelay = 0.4f;
                            } else {
                                if (PlayerManager.instance.players[i].isLocal && ControllerInput.instance.GetButtonDown("A", PlayerManager.instance.players[i].localPlayer)) {
                                    SendPlayerDrinkEvent(i);
                                }
                            }
                        }
                        return;
                    }
                }
            }

            // Reached once the drink list is empty; the camera eases back toward the home position
            // captured in Start.
            Camera.main.GetComponent<CameraContainer>().container.transform.position = Vector3.Lerp(Camera.main.GetComponent<CameraContainer>().container.transform.position, cameraPos, Timekeeper.instance.Clock("Global Time").deltaTime * lerpSpeed);

        }

        for (int i = 0; i < 4; i++) {
            if (PlayerManager.instance.players[i].isEnabled) {
                if (PlayerManager.instance.players[i].isAI) {
                    if (OptionsManager.instance.aiSettings == 0) { //AIs do not show scores
                        winsText[i].gameObject.SetActive(false);
                    } else {
                        winsText[i].gameObject.SetActive(true);
                    }
                } else {
                    winsText[i].gameObject.SetActive(true);
                }
            }
        }

        // Input is switched back on every frame that reaches this point, after the drink phase is
        // past.
        for (int i = 0; i < 4; i++) {
            if (controllers[i] != null) {
                controllers[i].GetComponent<ControllerLogicBase>().enableInput = true;
            }
        }


        // A win needs a unique leader at or above the target. A tie instead shows the tiebreaker
        // and falls through to ready voting.
        if (SomeoneWon()) {
            if (!Tie()) {
                winner = GetWinner();
                Vector3 pos = PlayerManager.instance.players[winner].player.GetComponent<CharacterModel>().headBone.transform.position;
                Vector3 headPos = pos;
                float offset = 0f;
                // Camera framing adjustments for the winner standing in slot 3 or slot 0.
                if (winner == 3) {
                    offset = -1f;
                }
                pos -= Vector3.forward * (distanceFromFace + offset);
                pos -= Vector3.up * -1f;
                if (winner == 0) {
                    pos += new Vector3(2f, 0, 0);
                }
                lights.gameObject.SetActive(false);
                partyLights.gameObject.SetActive(true);
                Camera.main.GetComponent<CameraContainer>().container.transform.position = Vector3.Lerp(Camera.main.GetComponent<CameraContainer>().container.transform.position, pos, Timekeeper.instance.Clock("Global Time").deltaTime * lerpSpeed);
                Camera.main.GetComponent<CameraContainer>().container.transform.LookAt(headPos);
                // Everything in this block runs once per screen: winner name, music swap, dance,
                // confetti and the stat updates.
                if (!startedWinnerText) {
                    startedWinnerText = true;
                    winnerNameText.text = PlayerManager.instance.players[winner].playerName;
                    winnerNameText.color = PlayerManager.instance.players[winner].playerColor;
                    winnerText.GotoAndPlay(0);
                    menuMusic.Stop();
                    AudioManager.instance.PlayVictoryFanfareSound(PlayerManager.instance.players[winner].player.GetComponent<CharacterModel>().headBone.transform);
                    characters[winner].GetComponent<NetworkedGooberController>().StartDancing();

                    characters[winner].GetComponent<LookAtIK>().solver.IKPositionWeight = 0f;

                    StatsManager.instance.GamesPlayed += 1;
                    confetti.gameObject.SetActive(true);
                    if (GamesManager.instance.online) {
                        StatsManager.instance.PlayGame_Online = true;
                    }
                    if (PlayerManager.instance.players[winner].isEnabled && PlayerManager.instance.players[winner].isLocal && !PlayerManager.instance.players[winner].isAI) {
                        StatsManager.instance.GamesWon += 1;
                        // Integer division: a displayed score of 5000 gives 5, which is compared
                        // with numGamesPlayed.
                        if (PlayerManager.instance.players[winner].displayedScore / 1000 == GamesManager.instance.numGamesPlayed) {
                            DLog.Log("We Just Played A Perfect Game");
                            StatsManager.instance.PerfectGame = true;
                        }
                    }

                    for (int i = 0; i < 4; i++) {
                        if (PlayerManager.instance.players[i].isEnabled && PlayerManager.instance.players[i].isLocal && !PlayerManager.instance.players[i].isAI) {
                            StatsManager.instance.TotalScore += PlayerManager.instance.players[i].gameScore;
                        }
                    }

                    if (OptionsManager.instance.hydrationMode) {
                        for (int i = 0; i < 4; i++) {
                            if (PlayerManager.instance.players[i].isEnabled && PlayerManager.instance.players[i].isLocal && !PlayerManager.instance.players[i].isAI) {
                                if (i == 0 && StatsManager.instance.PlayerOneDrankAll) {
                                    StatsManager.instance.UnlockDrankAllOne = true;
                                }
                                if (i == 1 && StatsManager.instance.PlayerTwoDrankAll) {
                                    StatsManager.instance.UnlockDrankAllTwo = true;
                                }
                                if (i == 2 && StatsManager.instance.PlayerThreeDrankAll) {
                                    StatsManager.instance.UnlockDrankAllThree = true;
                                }
                                if (i == 3 && StatsManager.instance.PlayerFourDrankAll) {
                                    StatsManager.instance.UnlockDrankAllFour = true;
                                }
                            }
                        }
                    }

                    if (PlayerManager.instance.totalPlayers == 4) {
                        StatsManager.instance.FourPlayerGame = true;
                    }

                    StatsManager.instance.StoreStats();
                }
                // Once the winner animation finishes, an A press on any of controllers 0 to 3
                // leaves the screen. The return keeps the ready-vote logic below from running.
                if (winnerText.done) {
                    for (int i = 0; i < 4; i++) {
                        if (ControllerInput.instance.GetButtonDown("A", i)) {
                            if (NetworkManager.instance.isSinglePlayer) {
                                GamesManager.instance.LoadMenuScreen();
                            } else {
                                GamesManager.instance.LoadOnlineCharacterSetup();
                            }
                        }
                    }

                }
                return;

            } else {

                tiebreaker.gameObject.SetActive(true);
                if (!pressReadyDone) {
                    pressReadyDone = true;
                    pressReady.GotoAndPlay(0f);
                }
            }

        } else {
            if (!pressReadyDone) {
                pressReadyDone = true;
                pressReady.GotoAndPlay(0f);
            }
        }

        // Forces the rules panel open once when the screen ends without a winner.
        if (!SomeoneWon() && !forcedGameRules) {
            forcedGameRules = true;
            gameRules.Enable();
            gameRules.ToggleRules();
        }

        for (int i = 0; i < 4; i++) {
            // AI players send a ready event on every frame until their networked ready flag turns
            // on.
            if (PlayerManager.instance.players[i].isAI && PlayerManager.instance.players[i].isEnabled && !PlayerManager.instance.players[i].isReady) {
                SendAIReadyEvent(i);
            }

            DLog.Log("isLocal : " + PlayerManager.instance.players[i].isLocal, Color.red);
            DLog.Log("localPlayer : " + PlayerManager.instance.players[i].localPlayer, Color.red);

            // Ready toggles on a hold: a fresh press arms canToggle, and holding past
            // readyThreshold sends one toggle. Releasing resets both the timer and the arm.
            if (PlayerManager.instance.players[i].isLocal) {
                bool buttonDown = ControllerInput.instance.GetButtonDown("A", PlayerManager.instance.players[i].localPlayer);

                DLog.Log("GetBut: " + buttonDown, Color.red);
                if (buttonDown) {
                    canToggle[i] = true;
                }
                bool button = ControllerInput.instance.GetButton("A", PlayerManager.instance.players[i].localPlayer);
                DLog.Log("GetB: " + button, Color.red);
                if (button) {
                    holdTimers[i] += dt;
                } else {
                    holdTimers[i] = 0f;
                    canToggle[i] = false;
                }
                if (holdTimers[i] > readyThreshold && canToggle[i]) {
                    holdTimers[i] = 0f;
                    canToggle[i] = false;
                    SendReadyEvent(PlayerManager.instance.players[i].localPlayer);
                }
            }
        }

        for (int i = 0; i < 4; i++) {
            if (PlayerManager.instance.players[i].isReady) {
                readyTexts[i].gameObject.SetActive(true);
            } else {
                readyTexts[i].gameObject.SetActive(false);
            }
        }

        bool everyoneIsReady = false;
        int numReady = 0;
        // Only the first allPlayers slots are counted, so all of them must be ready.
        for (int i = 0; i < PlayerManager.instance.allPlayers; i++) {
            if (PlayerManager.instance.players[i].isReady) {
                numReady++;
            }
        }

        if (numReady == PlayerManager.instance.allPlayers) {
            everyoneIsReady = true;
        }

        if (everyoneIsReady && !TransitionManager.instance.isLoadingLevel) {
            if (BoltNetwork.isServer) {
                // The host folds this round's gameScore into the networked totals once, before the
                // next game loads.
                if (!hasAddedScores) {
                    hasAddedScores = true;
                    for (int i = 0; i < 4; i++) {
                        PlayerManager.instance.networkData.state.scores[i] = PlayerManager.instance.networkData.state.scores[i] + PlayerManager.instance.players[i].gameScore;
                    }
                }
            }
            GamesManager.instance.LoadNextGame();
        }

        if (Input.GetKeyDown(KeyCode.S)) {
            for (int i = 0; i < 4; i++) {
                BoltConsole.Write("Player " + i + " score: " + PlayerManager.instance.players[i].gameScore + " : " + PlayerManager.instance.players[i].score + " : " + PlayerManager.instance.players[i].gameScore);
            }
        }
    }

    /// <summary>
    /// True in MULTIGAME or SINGLEGAME when any displayed score has reached scoreNeeded; it is
    /// false in every other mode.
    /// </summary>
    bool SomeoneWon() {
        bool someoneWon = false;
        if (GamesManager.instance.gameMode == GameMode.MULTIGAME || GamesManager.instance.gameMode == GameMode.SINGLEGAME) {
            for (int i = 0; i < 4; i++) {
                if (PlayerManager.instance.players[i].displayedScore >= GamesManager.instance.scoreNeeded) {
                    someoneWon = true;
                    break;
                }
            }
        }
        return someoneWon;
    }

    /// <summary>
    /// Compares every other player only with the first index at or above the target, using exact
    /// equality. With 5000 and 5000 it returns true; with 5000 and 6000 it returns false, and
    /// GetWinner then picks the 6000.
    /// </summary>
    bool Tie() {
        bool someoneWon = false;
        bool Tie = false;
        int winner = -1;
        if (GamesManager.instance.gameMode == GameMode.MULTIGAME || GamesManager.instance.gameMode == GameMode.SINGLEGAME) {
            for (int i = 0; i < 4; i++) {
                if (PlayerManager.instance.players[i].displayedScore >= GamesManager.instance.scoreNeeded) {
                    someoneWon = true;
                    winner = i;
                    break;
                }
            }

            if (!someoneWon) {
                return false;
            }

            for (int i = 0; i < 4; i++) {
                if (i == winner) {
                    continue;
                }
                if (PlayerManager.instance.players[i].displayedScore == PlayerManager.instance.players[winner].displayedScore) {
                    Tie = true;
                }
            }
        }
        return Tie;
    }

    int GetWinner() {
        int currWinner = 0;
        int currScore = 0;
        if (GamesManager.instance.gameMode == GameMode.MULTIGAME || GamesManager.instance.gameMode == GameMode.SINGLEGAME) {
            for (int i = 0; i < 4; i++) {
                // Strict greater-than means the lowest index wins among equal scores. Outside
                // MULTIGAME and SINGLEGAME this returns 0.
                if (PlayerManager.instance.players[i].displayedScore > currScore) {
                    currWinner = i;
                    currScore = PlayerManager.instance.players[i].displayedScore;
                }
            }
        }

        return currWinner;
    }

    int GetMinigameWinner() {
        int currWinner = -1;
        int currScore = 0;
        if (GamesManager.instance.gameMode == GameMode.MULTIGAME) {
            for (int i = 0; i < 4; i++) {
                // This returns -1 when no player scored above 0 or the mode is not MULTIGAME.
                if (PlayerManager.instance.players[i].gameScore > currScore) {
                    currWinner = i;
                    currScore = PlayerManager.instance.players[i].gameScore;
                }
            }
        }

        return currWinner;
    }

    /// <summary>
    /// AI readiness is sent straight by online index, with no local-to-online lookup.
    /// </summary>
    void SendAIReadyEvent(int onlineIndex) {
        InitializePlayerDataReady evnt = InitializePlayerDataReady.Create();
        evnt.onlineIndex = onlineIndex;
        evnt.Send();
    }


    /// <summary>
    /// Maps a local controller to its online slot and toggles that slot's readiness. It sends
    /// Unready if the networked state already shows ready, otherwise Ready; an unmapped controller
    /// (-1) is ignored.
    /// </summary>
    void SendReadyEvent(int localIndex) {
        DLog.Log("Trying to send ready event...", Color.green);
        int onlineIndex = PlayerManager.instance.localToOnline[localIndex];
        if (onlineIndex == -1) {
            return;
        }
        BoltConsole.Write("Sending ready event: local: " + localIndex + " : online: " + onlineIndex);
        if (PlayerManager.instance.players[onlineIndex].isReady) {
            InitializePlayerDataUnready evnt = InitializePlayerDataUnready.Create();
            evnt.onlineIndex = onlineIndex;
            evnt.Send();
        } else {
            InitializePlayerDataReady evnt = InitializePlayerDataReady.Create();
            evnt.onlineIndex = onlineIndex;
            evnt.Send();
        }
    }

    public override void ProcessTriggerEnter(GameObject caller, Collider other, string id) {
        base.ProcessTriggerEnter(caller, other, id);

        // Sets and stores the SpringCleaning stat when an object tagged "Couch" by its StringID
        // enters the trigger with id "CouchAchievement".
        if (id == "CouchAchievement") {
            StringID sID = other.gameObject.transform.GetComponent<StringID>();
            if (sID != null) {
                if (sID.id == "Couch") {
                    DLog.Log("Spring cleaning!");
                    StatsManager.instance.SpringCleaning = true;
                    StatsManager.instance.StoreStats();
                }
            }
        }
    }

}
