/*
 * A controller-driven setup panel for the main menu. It fades its backing image and lets any of
 * four pads pick among five rows and change values with the left stick. It rebuilds each row's
 * text from localized strings each frame. Mode, rounds, bots, drinking option and chosen game or
 * island are held in fields and kept in range here. Pressing A on the confirm row hides the panel
 * and invokes onAccept, to which Start adds ApplySettings, while a half-second X hold reopens a
 * hidden panel and animates the button out. Panel and button timelines are driven separately
 * through Show, Hide, ShowButton and HideButton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Rows 0..4 are mode, rounds or chosen game or island, bots, drinking option and confirm; left
/// holds labels, right holds values.
/// </summary>
public class GameSetupPopupMainMenu : MonoBehaviour
{
    public MovementSequencer sequencer;
	public MovementSequencer button;
	public TextMeshProUGUI readyText;
	public Image panel;

	public List<TextMeshProUGUI> left;
	public List<TextMeshProUGUI> right;
    /// <summary>
    /// Highlighted row, wrapping within 0..4.
    /// </summary>
    public int selectedIndex;
    public Color selectedColor;
    public Color unselectedColor;

    /// <summary>
    /// Countdown throttling vertical stick steps to one per 0.2 s of global time.
    /// </summary>
    float axisDelay = 0.2f;
    /// <summary>
    /// Countdown throttling horizontal value changes to one per 0.2 s.
    /// </summary>
    float xAxisDelay = 0.2f;

    /// <summary>
    /// Blocks all input while still letting the fade run.
    /// </summary>
    public bool disabled;

    //Settings
    public int gameMode;
    /// <summary>
    /// Round count: 0..14 in mode 0, 5..15 in mode 1, set to 0 on switching to mode 3.
    /// </summary>
    public int numGames;
    public int bots;
    public int drinkingGame;
    /// <summary>
    /// Mode captured at the start of the frame's mode input, used to detect a change and apply
    /// defaults.
    /// </summary>
    public int lastGameMode;
    /// <summary>
    /// Shared index into the games list (mode 2) or islands list (mode 3).
    /// </summary>
    public int gameToPlay;

    /// <summary>
    /// Called on confirm; ApplySettings is appended in Start after any listeners already attached.
    /// </summary>
    public Action onAccept;

    /// <summary>
    /// Per-pad X hold time in seconds for pads 0..3.
    /// </summary>
    public List<float> holdTimers = new List<float> { 0, 0, 0, 0 };

    /// <summary>
    /// Hidden start: SetVisible marks the panel hidden, then fixed times 1.9 and 0.9 override its
    /// sequencer jump and alpha is zeroed so nothing fades out on screen.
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

        // += keeps any handlers assigned before Start.
        onAccept += ApplySettings;

        for (int i = 0; i < left.Count; ++i){
            OptionsManager.instance.SetLocalizedFont(left[i].gameObject);
        }

        for (int i = 0; i < right.Count; ++i) {
            OptionsManager.instance.SetLocalizedFont(right[i].gameObject);
        }
    }

    /// <summary>
    /// The network owner writes the chosen settings into the shared state before SetupAI; the
    /// minigame index is then handed to whichever setup game manager is current.
    /// </summary>
    public void ApplySettings(){
        print("Applying settings: " + numGames);
        if (PlayerManager.instance.networkData.entity.isOwner){
            PlayerManager.instance.networkData.state.gameMode = gameMode;
            PlayerManager.instance.networkData.state.numRounds = numGames;
            PlayerManager.instance.networkData.state.bots = bots;
            PlayerManager.instance.networkData.state.drinkingGame = drinkingGame;

            // In single player the owner also fixes totalPlayers at 4 before SetupAI runs.
            if (NetworkManager.instance.isSinglePlayer){
                PlayerManager.instance.networkData.state.totalPlayers = 4;
            }

            PlayerManager.instance.SetupAI();
        }

        // The exact-type comparison means subclasses of these managers are skipped.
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
    /// Drives the fade direction and gates input; changed by SetVisible.
    /// </summary>
    public bool visible = true;
    /// <summary>
    /// Alpha per second; e.g. at 2 a full fade from 0 to a fadeMax of 1 takes half a second.
    /// </summary>
    public float fadeSpeed = 1;
    public float fadeMax = 1;

    public bool showAtStart = true;

    public void Update () {

        // Timing follows the Chronos Global Time clock, not Unity's own delta.
        float _d = Chronos.Timekeeper.instance.Clock("Global Time").deltaTime;

        if (visible){
            Color _c = panel.color;
            _c.a += _d * fadeSpeed;
            // Alpha stays within 0..fadeMax whichever way it moves.
            _c.a = Mathf.Clamp(_c.a, 0, fadeMax);
            panel.color = _c;
        }
        else{
            Color _c = panel.color;
            _c.a -= _d* fadeSpeed;
            _c.a = Mathf.Clamp(_c.a, 0, fadeMax);
            panel.color = _c;
        }

        // Checked after the fade so a disabled panel still fades.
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

            // Once a pad holds X for over 0.5 s, a hidden panel is shown and the button is
            // animated out smoothly; with no break every pad is still checked this frame, but
            // visible is already true so only the first triggers.
            if (holdTimers[i] > 0.5f) {
                if (!visible) {
                    SetVisible(true, true);
                    HideButton(true);
                }
                holdTimers[i] = 0;
            }
        }

        // Hidden panels skip navigation and editing.
        if (!visible){
            return;
        }

        int dir = 0, dirX = 0;

        float l_y = 0;
        float l_x = 0;

        // Delays drop once per frame; the first pad to push past 0.75 resets a delay, so later
        // pads are not polled on that axis this frame.
        axisDelay -= _d;
		xAxisDelay -= _d;
		for (int i = 0; i < 4; ++i){
			if (axisDelay <= 0) {
				l_y = ControllerInput.instance.GetAxis("Left Stick Y", i);
				// Pushing down (below -0.75) moves to the next row, pushing up to the previous
				// one.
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

		// Selection wraps: below row 0 goes to 4, past row 4 goes to 0.
		if (selectedIndex >= 5) {
			selectedIndex = 0;
		}
		if (selectedIndex < 0) {
			selectedIndex = 4;
		}

		//Set all unselected
		for (int i = 0; i < left.Count; ++i) {
			// left must hold at least five entries since it is indexed by selectedIndex directly;
			// right is guarded by WithinRange.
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

        // Saved before editing so a mode change this frame can be detected below.
        lastGameMode = gameMode;

        // Editing the mode adds < > markers; when another row is highlighted the mode text is
        // redrawn plain.
        if (selectedIndex.Equals(0)) {
			int maxGameModes = 4;

            // With adventure disabled only modes 0..2 are reachable; e.g. gameMode 0 with dirX -1
            // wraps to 2, or to 3 when adventure is enabled.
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

        // On a mode change the new mode's defaults replace the current values once.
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

                // Rounds wrap within 0..14.
                int maxGames = 15;
                if (numGames >= maxGames) {
                    numGames = 0;
                }
                if (numGames < 0) {
                    numGames = maxGames - 1;
                }

                // Coins are 3000 plus 500 per round; e.g. 10 rounds gives 8000.
                int coins = 3000 + (numGames * 500);
                string coinString = String.Format(OptionsManager.instance.GetLocalizedString("TIT5"), "+"+coins);
                // Splitting on the inserted '+' yields the label before the number in splits[0]
                // and the number onward in splits[1]; this needs the localized text to contain the
                // placeholder.
                string[] splits = coinString.Split('+');
                left[1].text = "< "+splits[0]+":";
                right[1].text = splits[1] + " >";
            }
            else if (gameMode.Equals(1)) {
                numGames += dirX;
                // Count wraps within 5..15.
                int maxGames = 16;
                int minGame = 5;
                if (numGames >= maxGames) {
                    numGames = minGame;
                }
                if (numGames < minGame) {
                    numGames = maxGames - 1;
                }

                string _m = String.Format(OptionsManager.instance.GetLocalizedString("TIT12"), "");
                left[1].text = "<"+_m+" :";
                right[1].text = numGames + " >";
            }
            else if (gameMode.Equals(2)) {
                gameToPlay += dirX;
                // Wraps within the games list; an entry at gameToPlay must exist for the name
                // lookup.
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
                // Wraps within the islands list using the same shared gameToPlay.
                int max = GamesManager.instance.islands.Count;
                int min = 0;
                if (gameToPlay >= max) {
                    gameToPlay = min;
                }
                if (gameToPlay < min) {
                   gameToPlay = max - 1;
                }

                string _m = OptionsManager.instance.GetLocalizedString("TIT17");
                left[1].text = "< "+_m+" :";
                right[1].text = OptionsManager.instance.GetLocalizedString(GamesManager.instance.islands[gameToPlay].localizedName) + " >";
            }
        }
        else if (gameMode.Equals(0)) {
            // Clamping also runs when row 1 isn't highlighted, which is what pulls gameToPlay back
            // into range when the mode switches between the games and islands lists.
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

            string _m = OptionsManager.instance.GetLocalizedString("TIT17");
            left[1].text = _m+" :";
            right[1].text = OptionsManager.instance.GetLocalizedString(GamesManager.instance.islands[gameToPlay].localizedName) + "";
        }

        // Modes 1 and 3 hold bots and drinking at 0, and the value columns for those rows show the
        // TIT18 text.
        if (gameMode.Equals(1) || gameMode.Equals(3)){ //if we are playing story or miniGames (easier to check against, as not mini)
            bots = 0;
            drinkingGame = 0;
        }

        if (selectedIndex.Equals(2)) {
            bots += dirX;

            // Bot mode wraps within 0..3.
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

            // Drinking option toggles between 0 and 1.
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

        // A on any pad on the confirm row hides the panel and invokes onAccept; break limits it to
        // one call per frame, and hiding stops later frames before this point.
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
    /// Set by ShowButton and HideButton to record the button's last requested state.
    /// </summary>
    public bool buttonVisible;

    /// <summary>
    /// Sets visible and plays the panel timeline through Show or Hide; no button animation is
    /// started here.
    /// </summary>
    public void SetVisible(bool visible, bool transitionShowButtonIn = true){
        this.visible = visible;
        if (visible){
            Show();
        }
        else {
            Hide();
        }
    }

    /// <summary>
    /// Smooth mirrors the button's current time about 1 (e.g. 0.4 becomes 1.601); otherwise it
    /// jumps straight to 0.9.
    /// </summary>
    public void HideButton(bool smooth = false){
        float _t = 2 - button.time + 0.001f;

        if (!smooth) {
            _t = 0.9f;
        }

        button.GotoAndPlay(_t);
        buttonVisible = false;
    }

    /// <summary>
    /// Plays the button timeline from just past 1.
    /// </summary>
    public void ShowButton() {
        buttonVisible = true;
        button.GotoAndPlay(1.001f);
    }

    /// <summary>
    /// Mirrors the panel timeline's time about 1 unless overrideTime supplies an absolute time;
    /// Hide computes the same jump, so the direction depends on where the timeline currently is.
    /// </summary>
    public void Show(bool overrideTime = false, float timeOverride = 1f) {
        float _t = 2 - sequencer.time + 0.001f;

        if (overrideTime) {
            _t = timeOverride;
        }

        sequencer.GotoAndPlay(_t);
    }

    /// <summary>
    /// Same mirrored jump as Show, with the same override; e.g. a timeline at 0.8 resumes at 1.201.
    /// </summary>
    public void Hide(bool overrideTime = false, float timeOverride = 1f){
        float _t = 2 - sequencer.time + 0.001f;

        if (overrideTime) {
            _t = timeOverride;
        }

        sequencer.GotoAndPlay(_t);
    }

    public void ToggleVisible(bool overrided = false, bool _visible = false, bool showButton = true) {
    }
}
