/*
 * Builds the two character-setup lobbies from shared builders. GooberPrefab and PlayerPanelPrefab
 * make prefab objects, and Popup makes the setup popup's parts under the canvas. Places adds the
 * four slots and Rules adds the rules panel. LobbyScene and MenuScene then wire these into their
 * own manager and popup types. Top-level objects come from Obj and stay off until Build calls
 * Activate, while child objects follow their parent.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobbies: the online lobby and the single-player menu lobby, with their shared parts.
/// </summary>
public static partial class Scenes
{
    private static TextMeshProUGUI Text(string name, Transform parent)
    {
        return Add<TextMeshProUGUI>(Obj(name, parent));
    }

    /// <summary>
    /// The networked goober: controller, model, ragdoll, action volume and look target. It is
    /// registered as Bolt's Goober prefab.
    /// </summary>
    private static GameObject GooberPrefab()
    {
        // The goober's parts hang off the root. Head carries the look-at target and becomes the
        // model's head bone. ActionVolume carries a trigger collider for the ActionVolume
        // component. The body renderer sits on the root itself.
        GameObject goober = GameObject.Prefab("Goober");
        Add<BoltEntity>(goober);
        Add<Collider>(goober);
        GameObject volume = Obj("ActionVolume", goober.transform);
        Trigger(volume);
        GameObject head = Obj("Head", goober.transform);
        Add<LookAtTargetController>(head);
        Add<RootMotion.FinalIK.LookAtIK>(goober);
        Add<NetworkedGooberController>(goober, g =>
        {
            g.controller = Add<ControllerPlayer>(goober);
            g.model = Add<CharacterModel>(goober, m => { m.headBone = head.transform; m.body = Add<Renderer>(goober); });
            g.anim = Add<Animator>(goober);
            g.ragdoll = Add<RootMotion.Dynamics.PuppetMaster>(goober);
            g.actionVolume = Add<ActionVolume>(volume);
        });
        // Each call builds a new goober and registers it under BoltPrefabs.Goober. Places and
        // ScoreScene both call this.
        BoltNetwork.RegisterPrefab(BoltPrefabs.Goober, goober);
        return goober;
    }

    /// <summary>
    /// A player's setup panel: name field, colour, costume, join label, ready box and loot label.
    /// </summary>
    private static GameObject PlayerPanelPrefab()
    {
        GameObject panel = GameObject.Prefab("PlayerPanel");
        TextMeshProUGUI nameLabel = Text("Name", panel.transform);
        // The TextInput sits on the Name label's own object and writes to that label, so hiding
        // playerName hides the label as well.
        TextInput input = Add<TextInput>(nameLabel.gameObject, t => t.label = nameLabel);
        TextMeshProUGUI join = Text("Join", panel.transform);
        Add<SetLocalizedText>(join.gameObject, t => t.id = "JOIN");
        GameObject readyBox = Obj("Ready", panel.transform);
        ReadyText ready = Add<ReadyText>(readyBox, r =>
        {
            r.text = Text("ReadyLabel", readyBox.transform);
            r.text.text = "Ready";
            r.box = Add<Image>(Obj("ReadyBox", readyBox.transform));
            r.check = Add<Image>(Obj("ReadyCheck", readyBox.transform));
        });
        PlayerSetupUI ui = Add<PlayerSetupUI>(panel, p =>
        {
            p.playerName = input;
            p.color = Text("Color", panel.transform);
            p.head = Text("Costume", panel.transform);
            p.join = join;
            p.ready = ready;
            p.loot = Text("Loot", panel.transform);
        });
        // Every setup part except the join label starts hidden, so a fresh panel shows only the
        // localized JOIN text. These are child objects, so SetActive takes effect at once rather
        // than through Activate.
        foreach (Component hidden in new Component[] { ui.playerName, ui.color, ui.head, ui.ready, ui.loot })
        {
            hidden.gameObject.SetActive(false);
        }
        return panel;
    }

    /// <summary>
    /// The parts of a setup popup: its panel, sequences and the five rows of texts.
    /// </summary>
    private class PopupParts
    {
        public GameObject root;
        public MovementSequencer sequencer, button;
        public TextMeshProUGUI readyText;
        public Image panel;
        /// <summary>
        /// left gets five rows and right gets four. The fifth left row is the Confirm entry, which
        /// has no right-hand row beside it.
        /// </summary>
        public List<TextMeshProUGUI> left = new List<TextMeshProUGUI>(), right = new List<TextMeshProUGUI>();
    }

    private static PopupParts Popup(Transform canvas)
    {
        PopupParts p = new PopupParts();
        // root is parented to the canvas, so it becomes active together with the canvas at
        // Activate.
        p.root = Obj("GameSetup", canvas);
        p.sequencer = Add<MovementSequencer>(p.root);
        p.button = Add<MovementSequencer>(Obj("SetupButton", p.root.transform));
        p.readyText = Text("SetupReady", p.root.transform);
        p.panel = Add<Image>(p.root);
        for (int i = 0; i < 5; i++)
        {
            p.left.Add(Text("SetupLeft" + i, p.root.transform));
            if (i < 4) p.right.Add(Text("SetupRight" + i, p.root.transform));
        }
        p.left[4].text = "Confirm";
        return p;
    }

    /// <summary>
    /// The goober prefab, and a spawn and a panel position for each slot.
    /// </summary>
    private static void Places(GameManagerBase gm, List<Transform> uiPositions)
    {
        // Called only for its Bolt registration; the returned goober is not kept.
        GooberPrefab();
        for (int i = 0; i < 4; i++)
        {
            // Slot i sits at x = -3 + 2i, which gives -3, -1, 1 and 3. Its panel position is 2
            // units above the spawn.
            gm.spawns.Add(Point("Spawn" + i, new Vector3(-3 + 2 * i, 0, 0)));
            uiPositions.Add(Point("PanelPos" + i, new Vector3(-3 + 2 * i, 2, 0)));
        }
    }

    /// <summary>
    /// The rules panel, hidden until shown.
    /// </summary>
    private static GameRulesController Rules()
    {
        GameObject rules = Obj("Rules");
        // RulesText is a child object, so Inactive switches it off directly, while the Rules
        // object itself turns on at Activate.
        return Add<GameRulesController>(rules, r => r.panel = Inactive(Text("RulesText", rules.transform).gameObject));
    }

    private static Transform Point(string name, Vector3 position)
    {
        // The point is a top-level object, so position is its world position, and the object stays
        // inactive until Activate.
        Transform t = Obj(name).transform;
        t.position = position;
        return t;
    }

    /// <summary>
    /// The online lobby, hosted here, for the menu's two local players.
    /// </summary>
    private static void LobbyScene()
    {
        // These values are written on the persistent managers before any lobby object is
        // activated.
        PlayerManager.instance.localPlayers = 2;
        NetworkManager.instance.isSinglePlayer = false;
        GameObject rig = Obj("CameraRig");
        Add<Camera>(Obj("Main Camera", rig.transform));
        GameObject canvas = Obj("Canvas");
        OnlineCharacterSetup gm = Add<OnlineCharacterSetup>(Obj("GameManager"));
        gm.cameraContainer = rig;
        gm.cameraPos = Point("CameraPos", new Vector3(0, 3, -10));
        gm.lootBoxCameraPos = Point("LootBoxCameraPos", new Vector3(5, 2, -4));
        gm.lootBoxSpawnPos = Point("LootBoxSpawn", new Vector3(5, 0, 0));
        gm.hatPosL = Point("HatLeft", new Vector3(4, 1, 0));
        gm.hatPosR = Point("HatRight", new Vector3(6, 1, 0));
        gm.lootBoxPrefab = GameObject.Prefab("LootBox");
        Add<LootBox>(gm.lootBoxPrefab);
        gm.spawnVFX = GameObject.Prefab("SpawnVFX");
        gm.ping = Text("Ping", canvas.transform);
        gm.gameInfo = Text("GameInfo", canvas.transform);
        gm.hostStartsUI = Text("HostStarts", canvas.transform).gameObject;
        gm.hostStartsUI.GetComponent<TextMeshProUGUI>().text = "Hold A to start";
        gm.waitForPlayersFader = Add<Image>(Obj("Fader", canvas.transform));
        gm.lights = Obj("Lights");
        // PartyLights is a top-level object, so Inactive records it and Activate leaves it off
        // while Lights turns on.
        gm.partyLights = Inactive(Obj("PartyLights"));
        gm.uiPrefab = PlayerPanelPrefab();
        Places(gm, gm.uiPositions);
        gm.gameRules = Rules();
        PopupParts p = Popup(canvas.transform);
        // The popup receives the same List objects that Popup filled. Selected rows are white and
        // the others are mid-grey at 0.5, with showAtStart off.
        gm.gameSetup = Add<GameSetupPopup>(p.root, s =>
        {
            s.sequencer = p.sequencer; s.button = p.button; s.readyText = p.readyText; s.panel = p.panel;
            s.left = p.left; s.right = p.right; s.selectedColor = Color.white; s.unselectedColor = new Color(0.5f, 0.5f, 0.5f);
            s.showAtStart = false;
        });
        GameObject couch = Obj("Couch");
        Add<Collider>(couch);
        // The couch carries the StringID "Couch". A separate trigger object carries a
        // ProcessCollision with the id CouchAchievement.
        Add<StringID>(couch, s => s.id = "Couch");
        GameObject couchTrigger = Obj("CouchAchievement");
        Trigger(couchTrigger);
        Add<ProcessCollision>(couchTrigger, c => c.id = "CouchAchievement");
    }

    /// <summary>
    /// The single-player lobby: a panel for each of the four local controllers, and the main-menu
    /// setup popup.
    /// </summary>
    private static void MenuScene()
    {
        GameObject rig = Obj("CameraRig");
        Add<Camera>(Obj("Main Camera", rig.transform));
        GameObject canvas = Obj("Canvas");
        CharacterSetupGame gm = Add<CharacterSetupGame>(Obj("GameManager"));
        gm.uiPrefab = PlayerPanelPrefab();
        Places(gm, gm.uiPositions);
        // The rules panel is built here, but unlike in the online lobby it is not handed to the
        // manager.
        Rules();
        PopupParts p = Popup(canvas.transform);
        // Uses the same popup parts and colours as LobbyScene, under the main-menu popup type.
        gm.gameSetup = Add<GameSetupPopupMainMenu>(p.root, s =>
        {
            s.sequencer = p.sequencer; s.button = p.button; s.readyText = p.readyText; s.panel = p.panel;
            s.left = p.left; s.right = p.right; s.selectedColor = Color.white; s.unselectedColor = new Color(0.5f, 0.5f, 0.5f);
            s.showAtStart = false;
        });
    }
}
