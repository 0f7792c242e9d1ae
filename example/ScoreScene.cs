/*
 * Builds the score scene shown between rounds, around an OnlineScoreScene manager. When no player
 * is enabled, it makes its own players and takes their round points from RoundPoints. It then adds
 * the camera rig, texts and popups. For each of the four slots it adds a podium, its texts, a
 * hidden score anchor and a goober copied from the goober prefab.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score scene between rounds.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Round points for a score scene started by name, one per slot (from the command line).
    /// </summary>
    public static List<int> RoundPoints = new List<int>();

    /// <summary>
    /// A text that stays hidden until its sequence plays.
    /// </summary>
    private static MovementSequencer Shown(string name, string text, Transform parent)
    {
        TextMeshProUGUI t = Text(name, parent);
        t.text = text;
        Inactive(t.gameObject);
        // The sequence targets the text's own object, which Inactive switches off. Because the
        // text is a canvas child, it is switched off at once rather than at Activate.
        return Add<MovementSequencer>(t.gameObject, s => { s.target = t.gameObject; s.targetTo = 1; });
    }

    private static HydrationModePopup DrinkPopup(string name)
    {
        GameObject popup = GameObject.Prefab(name);
        return Add<HydrationModePopup>(popup, h =>
        {
            h.text = Text(name + "Name", popup.transform);
            h.p1 = Add<Image>(Obj(name + "P1", popup.transform));
            h.p2 = Add<Image>(Obj(name + "P2", popup.transform));
            h.p3 = Add<Image>(Obj(name + "P3", popup.transform));
            h.p4 = Add<Image>(Obj(name + "P4", popup.transform));
        });
    }

    /// <summary>
    /// Podiums with their score and ready texts, the goobers on them, the winner text, the
    /// tiebreaker, confetti and the drink popups.
    /// </summary>
    private static void ScoreScene()
    {
        // RoundPoints apply only when the scene is started by name with no enabled player. Entry i
        // sets slot i's gameScore, so the command line "score 3 1 0 2" gives slot 0 three points
        // and slot 3 two points.
        if (!PlayerManager.instance.players.Exists(p => p.isEnabled))
        {
            EnsurePlayers();
            for (int i = 0; i < RoundPoints.Count; i++) PlayerManager.instance.players[i].gameScore = RoundPoints[i];
        }
        GameObject rig = Obj("CameraRig");
        rig.transform.position = new Vector3(0, 3, -10);
        GameObject camera = Obj("Main Camera", rig.transform);
        Add<Camera>(camera);
        // The camera is a child of the rig, which holds the position (0, 3, -10), and
        // CameraContainer is given the rig.
        Add<CameraContainer>(camera, c => c.container = rig);
        GameObject canvas = Obj("Canvas");
        OnlineScoreScene gm = Add<OnlineScoreScene>(Obj("GameManager"));
        gm.podiums = new List<GameObject>();
        gm.scoreLerpSpeed = 1;
        gm.lerpSpeed = 2;
        gm.ping = Text("Ping", canvas.transform);
        gm.gameInfo = Text("GameInfo", canvas.transform);
        gm.pressReady = Shown("PressReady", "Hold A to ready", canvas.transform);
        gm.winnerNameText = Text("WinnerName", canvas.transform);
        gm.winnerText = Shown("WinnerText", "Winner!", canvas.transform);
        gm.tiebreaker = Inactive(Text("Tiebreaker", canvas.transform).gameObject);
        gm.tiebreaker.GetComponent<TextMeshProUGUI>().text = "Tiebreaker!";
        // Confetti and PartyLights are top-level objects, so Inactive makes Activate keep them
        // off. The tiebreaker is a canvas child and is switched off at once.
        gm.confetti = Inactive(Obj("Confetti"));
        gm.lights = Obj("Lights");
        gm.partyLights = Inactive(Obj("PartyLights"));
        gm.drinkPrefab = DrinkPopup("Drink").gameObject;
        gm.drinkAllPrefab = DrinkPopup("DrinkAll").gameObject;
        gm.gameRules = Rules();
        gm.scoresText = Add<ScoresText>(Obj("Scores", canvas.transform));
        GameObject goober = GooberPrefab();
        for (int i = 0; i < 4; i++)
        {
            // Slot i is at x = -3 + 2i. Its wins text sits 3 units above the slot and its ready
            // text 4 units above.
            Vector3 slot = new Vector3(-3 + 2 * i, 0, 0);
            gm.spawns.Add(Point("Spawn" + i, slot));
            GameObject podium = Obj("Podium" + i);
            podium.transform.position = slot;
            Add<Renderer>(podium);
            Add<AudioSource>(podium);
            gm.podiums.Add(podium);
            gm.winsText[i] = Text("Wins" + i, canvas.transform);
            gm.winsText[i].transform.position = slot + new Vector3(0, 3, 0);
            gm.readyTexts[i] = Text("Ready" + i, canvas.transform);
            gm.readyTexts[i].text = "Ready!";
            gm.readyTexts[i].transform.position = slot + new Vector3(0, 4, 0);
            // Each score anchor is hidden and added to the ScoresText list in slot order.
            gm.scoresText.text.Add(Inactive(Text("ScoreAnchor" + i, gm.scoresText.transform).gameObject).GetComponent<TextMeshProUGUI>());
            // Each goober is a copy of the prefab that GooberPrefab registered, placed 1 unit
            // above its podium and given onlineIndex i.
            GameObject character = Object.Instantiate(goober, slot + new Vector3(0, 1, 0), Quaternion.identity);
            character.name = "Goober" + i;
            character.GetComponent<NetworkedGooberController>().onlineIndex = i;
            gm.characters[i] = character;
        }
    }
}
