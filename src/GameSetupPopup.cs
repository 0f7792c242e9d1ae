/*
 * A controller-driven game setup panel. Each frame it fades its backing image and lets any of four
 * pads move a highlight over five rows with the left stick and change the highlighted value
 * sideways. It also rewrites every row's text from localized strings. The settings fields persist
 * between frames and are kept in range here. Pressing A on the last row hides the panel and fires
 * onAccept, which Start wires to ApplySettings so the values reach the network state and the setup
 * game manager, while holding X reopens a hidden panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Rows used by Update: 0 game mode, 1 round count or chosen game or island, 2 bots, 3 drinking
/// option, 4 confirm; left holds the label texts and right the value texts.
/// </summary>
public class GameSetupPopup : MonoBehaviour
{
    public MovementSequencer sequencer;
	public MovementSequencer button;
	public TextMeshProUGUI readyText;
	public Image panel;

	public List<TextMeshProUGUI> left;
	public List<TextMeshProUGUI> right;
    /// <summary>
    /// Row index of the highlighted option, kept within 0..4 and wrapping at both ends.
    /// </summary>
    public int selectedIndex;
    public Color selectedColor;
    public Color unselectedColor;

    /// <summary>
    /// Seconds left before the vertical stick may step the selection again; it counts down on the
    /// global clock and is reset to 0.2 after each step.
    /// </summary>
    float axisDelay = 0.2f;
    /// <summary>
    /// Same throttle for horizontal stick input, which changes the highlighted row's value.
    /// </summary>
    float xAxisDelay = 0.2f;

    /// <summary>
    /// When true, Update still fades the panel but ignores all input.
    /// </summary>
    public bool disabled;

    //Settings
    public int gameMode;
    /// <summary>
    /// Rounds for mode 0 (0..14) or minigame count for mode 1 (5..15); it is set to 0 when mode 3
    /// is chosen.
    /// </summary>
    public int numGames;
    /// <summary>
    /// Bot mode 0..3, forced to 0 in modes 1 and 3.
    /// </summary>
    public int bots;
    public int drinkingGame;
    /// <summary>
    /// Index into GamesManager games in mode 2 or islands in mode 3; the one field serves both
    /// lists.
    /// </summary>
    public int gameToPlay;
    /// <summary>
    /// Invoked when A is pressed on the confirm row; Start appends ApplySettings, so handlers added
    /// before Start run ahead of it.
    /// </summary>
    public Action onAccept;

    /// <summary>
    /// Mode at the start of the frame, compared after mode input to detect a change and apply that
    /// mode's defaults.
    /// </summary>
    public int lastGameMode;

    /// <summary>
    /// Seconds each of the four pads has held X; reset on release or once it passes 0.5.
    /// </summary>
    public List<float> holdTimers = new List<float> { 0, 0, 0, 0 };

    /// <summary>
    /// When showAtStart is false, SetVisible first marks the panel hidden, then both sequencers are
    /// jumped to fixed late times and alpha is zeroed, so the panel starts hidden without a visible
    /// fade-out.
    /// </summary>
    public void Start(){
        if (showAtStart)
        {
            sequencer.GotoAndPlay(0);
            button.GotoAndPlay(0);
        }
        else
        {
            SetVisible(false, false);
            sequencer.GotoAndPlay(1.9f);
            button.GotoAndPlay(0.9f);

            Color _c = panel.color;
            _c.a = 0;
            panel.color = _c;
        }

        // Appended with += rather than assigned, so onAccept listeners set earlier are kept.
        onAccept += ApplySettings;

        for (int i = 0; i < left.Count; ++i){
            OptionsManager.instance.SetLocalizedFont(left[i].gameObject);
        }

        for (int i = 0; i < right.Count; ++i) {
            OptionsManager.instance.SetLocalizedFont(right[i].gameObject);
        }
    }

    /// <summary>
    /// Only the owner of the networked player entity writes mode, rounds, bots and drinking option
    /// into the shared state and rebuilds AI; the game manager checks below run on every caller.
    /// </summary>
    public void ApplySettings(){
        print("Applying settings");
        if (PlayerManager.instance.networkData.entity.isOwner){
            PlayerManager.instance.networkData.state.gameMode = gameMode;
            PlayerManager.instance.networkData.state.numRounds = numGames;
            PlayerManager.instance.networkData.state.bots = bots;
            PlayerManager.instance.networkData.state.drinkingGame = drinkingGame;
            PlayerManager.instance.SetupAI();
        }

        // GetType().Equals matches the exact type only, so a subclass of either setup game is not
        // updated.
        if (GameManagerBase.instance.GetType().Equals(typeof(CharacterSetupGame))){
            (GameManagerBase.instance as CharacterSetupGame).minigameToPlay = gameToPlay;
            (GameManagerBase.instance as CharacterSetupGame).UpdateGameRules();
        }

        if (GameManagerBase.instance.GetType().Equals(typeof(OnlineCharacterSetup))){
            (GameManagerBase.instance as OnlineCharacterSetup).minigameToPlay = gameToPlay;
            (GameManagerBase.instance as OnlineCharacterSetup).UpdateGameRules();
        }
    }

    /// <summary>
    /// Target of the fade in Update and gate for all input; SetVisible and ToggleVisible change it.
    /// </summary>
    public bool visible = true;
    /// <summary>
    /// Alpha change per second of global time; at 1, a fully hidden panel reaches a fadeMax of 1 in
    /// one second.
    /// </summary>
    public float fadeSpeed = 1;
    public float fadeMax = 1;

    public bool showAtStart = true;

    public void Update () {

        // Delta comes from the Chronos Global Time clock, so fades, hold timers and stick delays
        // all follow that clock's scale.
        float _d = Chronos.Timekeeper.instance.Clock("Global Time").deltaTime;

        if (visible){
            Color _c = panel.color;
            _c.a += _d * fadeSpeed;
            // Clamping keeps alpha within 0..fadeMax, so reaching either end simply holds there.
            _c.a = Mathf.Clamp(_c.a, 0, fadeMax);
            panel.color = _c;
        }
        else{
            Color _c = panel.color;
            _c.a -= _d* fadeSpeed;
            _c.a = Mathf.Clamp(_c.a, 0, fadeMax);
            panel.color = _c;
        }

        // Fading runs before this check so a disabled panel still finishes its fade.
        if (disabled){
            return;
        }

        bool X_Down = false;
        for (int i = 0; i < 4; ++i){
            X_Down = ControllerInput.instance.GetButton("X", i);
            if (X_Down) {
                holdTimers[i] += _d;
            }
            else {
                holdTimers[i] = 0;
            }

            // After more than half a second of holding, a hidden panel is shown; the timer resets
            // and the loop breaks so one hold triggers once.
            if (holdTimers[i] > 0.5f) {
                if (!visible) {
                    // With overrided false ToggleVisible flips visible, which is false here, so
                    // this shows the panel and also plays the button sequencer.
                    ToggleVisible(false, false, true);
                }
                holdTimers[i] = 0;
                break;
            }
        }

        // Navigation and editing only run while shown.
        if (!visible){
            return;
        }

        int dir = 0, dirX = 0;

        float l_y = 0;
        float l_x = 0;

        // Each delay drops once per frame before polling, and a step from any pad resets it, so
        // later pads are not read on that axis in the same frame; at most one step per 0.2 s per
        // axis.
        axisDelay -= _d;
		xAxisDelay -= _d;
		for (int i = 0; i < 4; ++i){
			if (axisDelay <= 0) {
				l_y = ControllerInput.instance.GetAxis("Left Stick Y", i);
				// Stick pushed down past 0.75 moves the highlight down the list (index +1); pushed
				// up it moves back.
				if (l_y <= -0.75) {
					dir = 1;
					axisDelay = 0.2f;
				}
				if (l_y >= 0.75) {
					dir = -1;
					axisDelay = 0.2f;
				}
			}
		
			if (xAxisDelay <= 0) {
				l_x = ControllerInput.instance.GetAxis("Left Stick X", i);
				if (l_x <= -0.75) {
					dirX = -1;
					xAxisDelay = 0.2f;
				}
				if (l_x >= 0.75) {
					dirX = 1;
					xAxisDelay = 0.2f;
				}
			}
        }

		selectedIndex += dir;

		// Pressing down on row 4 wraps to row 0, and up on row 0 wraps to row 4.
		if (selectedIndex >= 5) {
			selectedIndex = 0;
		}
		if (selectedIndex < 0) {
			selectedIndex = 4;
		}

		//Set all unselected
		for (int i = 0; i < left.Count; ++i) {
			// left is indexed directly by selectedIndex up to 4, so it needs at least five
			// entries; right is only touched where WithinRange allows.
			if (left[i] != null){
				left[i].color = unselectedColor;
			}
			if (right.WithinRange(i)) {
				right[i].color = unselectedColor;
			}
		}

		//Set selected
		if (left[selectedIndex] != null) {
			left[selectedIndex].color = selectedColor;
		}
		if (right.WithinRange(selectedIndex)) {
            right[selectedIndex].color = selectedColor;
        }

        // Captured before this frame's mode input so the comparison below sees any change.
        lastGameMode = gameMode;

        // The highlighted row gets < and > around its text; each row's other branch rewrites it
        // without them, so arrows disappear when the highlight moves away.
        if (selectedIndex.Equals(0)) {
			int maxGameModes = 4;

            // Four modes with adventure enabled, otherwise three, so mode 3 can't be chosen; e.g.
            // gameMode 2 with dirX +1 and adventure off wraps to 0.
            if (GamesManager.instance.adventureEnabled){
                gameMode += dirX;
                maxGameModes = 4;
                if (gameMode >= maxGameModes) {
                    gameMode = 0;
                }
                if (gameMode < 0) {
                    gameMode = maxGameModes - 1;
                }
            }
            else{
                gameMode += dirX;

                maxGameModes = 3;
                if (gameMode >= maxGameModes){
                    gameMode = 0;
                }
                if (gameMode < 0){
                    gameMode = maxGameModes - 1;
                }    
            }

            string modeString = GamesManager.instance.GetGameModeString(gameMode);
            string _m = OptionsManager.instance.GetLocalizedString("TIT14");
            left[0].text = "< "+_m+" :";
            right[0].text = modeString + " >";
        }
		else {
            string modeString = GamesManager.instance.GetGameModeString(gameMode);
            string _m = OptionsManager.instance.GetLocalizedString("TIT14");
            left[0].text = _m + ":";
            right[0].text = modeString;
        }

        // Defaults are applied once, on the frame the mode changes, overwriting whatever the
        // player had set.
        if ( lastGameMode != gameMode ){
            if ( gameMode.Equals(0) ){ //full, default bots and rounds for it
                bots = 2;
                numGames = 4;
            }
            else if (gameMode.Equals(1)) { //minigames only, default numGames
                numGames = 5;
            }
            else if (gameMode.Equals(2)) {//specific minigame only, default bots
                bots = 2;
            }
            else if (gameMode.Equals(3)) {//island
                numGames = 0;
            }
        }

        if (selectedIndex.Equals(1)){
            if (gameMode.Equals(0)) {
                numGames += dirX;

                // Mode 0 rounds wrap within 0..14: 15 goes to 0 and -1 goes to 14.
                int maxGames = 15;
                if (numGames >= maxGames) {
                    numGames = 0;
                }
                if (numGames < 0) {
                    numGames = maxGames - 1;
                }

                // Coin total grows by 500 per round; e.g. numGames 4 gives 3000 + 2000 = 5000.
                int coins = 3000 + (numGames * 500);
                string coinString = String.Format(OptionsManager.instance.GetLocalizedString("TIT5"), "+"+coins);
                // The number is formatted with a leading '+' and the string split on it, so
                // splits[0] is the label text before the number and splits[1] the number onward;
                // the localized text must contain the placeholder for splits[1] to exist.
                string[] splits = coinString.Split('+');
                left[1].text = "< "+splits[0]+":";
                right[1].text = splits[1] + " >";
            }
            else if (gameMode.Equals(1)) {
                numGames += dirX;
                // Minigame count wraps within 5..15: 16 goes to 5 and 4 goes to 15.
                int maxGames = 16;
                int minGame = 5;
                if (numGames >= maxGames) {
                    numGames = minGame;
                }
                if (numGames < minGame) {
                    numGames = maxGames - 1;
                }

                // Formatting with an empty argument removes the placeholder from the label.
                string _m = String.Format(OptionsManager.instance.GetLocalizedString("TIT12"), "");
                left[1].text = "<"+_m+" :";
                right[1].text = numGames + " >";
            }
            else if (gameMode.Equals(2)) {
                gameToPlay += dirX;
                // gameToPlay wraps within 0..Count-1 of the games list, which must have at least
                // one entry for the lookup below.
                int max = GamesManager.instance.games.Count;
                int min = 0;
                if (gameToPlay >= max) {
                    gameToPlay = min;
                }
                if (gameToPlay < min) {
                    gameToPlay = max - 1;
                }

                string _m = OptionsManager.instance.GetLocalizedString("TIT17");
                left[1].text = "< "+_m+" :";
                right[1].text = OptionsManager.instance.GetLocalizedString(GamesManager.instance.games[gameToPlay].localizedName) + " >";
            }
            else if (gameMode.Equals(3)) {
                gameToPlay += dirX;
                int max = GamesManager.instance.islands.Count;
                int min = 0;
                if (gameToPlay >= max) {
                    gameToPlay = min;
                }
                if (gameToPlay < min) {
                   gameToPlay = max - 1;
                }

                string _m = OptionsManager.instance.GetLocalizedString("TIT21");
                left[1].text = "< "+_m+" :";
                right[1].text = OptionsManager.instance.GetLocalizedString(GamesManager.instance.islands[gameToPlay].localizedName) + " >";
            }
        }
        else if (gameMode.Equals(0)) {
            // With row 1 not selected the value is still clamped to the current mode's range; this
            // is what brings the shared gameToPlay into range after the mode switches between
            // games and islands.
            int maxGames = 15;
            if (numGames >= maxGames) {
                numGames = 0;
            }
            if (numGames < 0) {
                numGames = maxGames - 1;
            }

            int coins = 3000 + (numGames * 500);
            string coinString = String.Format(OptionsManager.instance.GetLocalizedString("TIT5"), "+"+coins);
            string[] splits = coinString.Split('+');
            left[1].text = splits[0]+":";
            right[1].text = splits[1];
        }
		else if (gameMode.Equals(1)) {
			int maxGames = 16;
			int minGame = 5;

			if (numGames >= maxGames) {
				numGames = minGame;
			}
			if (numGames < minGame) {
				numGames = maxGames - 1;
			}

            string _m = String.Format(OptionsManager.instance.GetLocalizedString("TIT12"), "");
            left[1].text = _m+":";
			right[1].text = numGames + "";
		}
        else if (gameMode.Equals(2)) {
            int max = GamesManager.instance.games.Count;
            int min = 0;

            if (gameToPlay >= max) {
                gameToPlay = min;
            }
            if (gameToPlay < min) {
                gameToPlay = max - 1;
            }

            string _m = OptionsManager.instance.GetLocalizedString("TIT17");
            left[1].text = _m+" :";
            right[1].text = OptionsManager.instance.GetLocalizedString(GamesManager.instance.games[gameToPlay].localizedName) + "";
        }
        else if (gameMode.Equals(3)) {
            int max = GamesManager.instance.islands.Count;
            int min = 0;

            if (gameToPlay >= max) {
                gameToPlay = min;
            }
            if (gameToPlay < min) {
                gameToPlay = max - 1;
            }

            string _m = OptionsManager.instance.GetLocalizedString("TIT21");
            left[1].text = _m+" :";
            right[1].text = OptionsManager.instance.GetLocalizedString(GamesManager.instance.islands[gameToPlay].localizedName) + "";
        }

        // Modes 1 and 3 force bots and drinking off every frame, and their rows show the TIT18
        // text instead of a value.
        if (gameMode.Equals(1) || gameMode.Equals(3)){ //if we are playing story or miniGames (easier to check against, as not mini)
            bots = 0;
            drinkingGame = 0;
        }

        if (selectedIndex.Equals(2)) {
            bots += dirX;

            // Bot modes wrap within 0..3.
            int maxBotMod = 4;
            if (bots >= maxBotMod) {
                bots = 0;
            }
            if (bots < 0) {
                bots = maxBotMod - 1;
            }

            //1-4 bot modes
            string botString = GamesManager.instance.GetBotsString(bots);
            string _m = OptionsManager.instance.GetLocalizedString("TIT15");
            left[2].text = "< "+ _m + ":";
            right[2].text = botString + " >";

            string _f = OptionsManager.instance.GetLocalizedString("TIT18");
            if (gameMode.Equals(1) || gameMode.Equals(3)){
                right[2].text = _f+ " >";
            }
        }
		else {
            string botString = GamesManager.instance.GetBotsString(bots);
            string _m = OptionsManager.instance.GetLocalizedString("TIT15");
            left[2].text = _m + ":";
            right[2].text = botString + "";

            string _f = OptionsManager.instance.GetLocalizedString("TIT18");
            if (gameMode.Equals(1) || gameMode.Equals(3)){
                right[2].text = _f;
            }
        }

        if (selectedIndex.Equals(3)) {
            drinkingGame += dirX;

            // Two drinking options, 0 and 1, wrapping into each other.
            int maxOptions = 2;
            if (drinkingGame >= maxOptions) {
                drinkingGame = 0;
            }
            if (drinkingGame < 0) {
                drinkingGame = maxOptions - 1;
            }

            string drinkingString = GamesManager.instance.GetDrinkingModeString(drinkingGame);
            string _m = OptionsManager.instance.GetLocalizedString("OPT10");
            string _f = OptionsManager.instance.GetLocalizedString("TIT18");
            left[3].text = "< " + _m + ":";
            right[3].text = drinkingString + " >";

            if (gameMode.Equals(1) || gameMode.Equals(3)) {
                right[3].text = _f + " >";
            }
        }
		else {
            string drinkingString = GamesManager.instance.GetDrinkingModeString(drinkingGame);
            string _m = OptionsManager.instance.GetLocalizedString("OPT10");
            string _f = OptionsManager.instance.GetLocalizedString("TIT18");
            left[3].text = _m + ":";
            right[3].text = drinkingString + "";

            if (gameMode.Equals(1) || gameMode.Equals(3)) {
                right[3].text = _f;
            }
        }

        // A on any pad hides the panel and runs onAccept; the break stops a second pad firing it
        // in the same frame, and the hidden state makes later frames return before reaching here.
        if (selectedIndex.Equals(4)) {
            for (int i = 0; i < 4; ++i){
                if ( ControllerInput.instance.GetButton("A", i) ){
                    SetVisible(false, true);

                    if (onAccept != null){
                        onAccept();
                    }
                    break;
                }
            }
		}
    }

    /// <summary>
    /// Sets the visible state through ToggleVisible's override path; transitionShowButtonIn decides
    /// whether the button sequencer is moved too.
    /// </summary>
    public void SetVisible(bool visible, bool transitionShowButtonIn = true){
        ToggleVisible(true, visible, transitionShowButtonIn);
    }


    /// <summary>
    /// Jumps the button timeline to 0.9 and deactivates its GameObject.
    /// </summary>
    public void HideButton(){
        button.GotoAndPlay(0.9f);
        button.gameObject.SetActive(false);
    }

    /// <summary>
    /// Flips visible, or sets it to _visible when overrided, then jumps the panel sequencer and
    /// optionally the button.
    /// </summary>
    public void ToggleVisible(bool overrided = false, bool _visible = false, bool showButton = true) {

        print("Toggle Visible");

        visible = !visible;

        if (overrided) {
            visible = _visible;
        }

        if (visible) {
            // Jumps to 2 minus the current time plus 0.001, mirroring it about 1: a sequencer at
            // 0.3 resumes at 1.701 and one at 1.9 at 0.101. Both branches use this jump, so the
            // direction played depends on the sequencer's current time, and the button reuses the
            // panel's time.
            float _t = 2 - sequencer.time + 0.001f;
            sequencer.GotoAndPlay(_t);

            if (showButton) {
                button.GotoAndPlay(_t);
            }
        }
        else {
            float _t = 2 - sequencer.time + 0.001f;
            sequencer.GotoAndPlay(_t);

            if (showButton) {
                button.GotoAndPlay(_t);
            }
        }

        if (!visible) {

        }
    }
}
