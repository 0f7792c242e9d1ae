using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code with the values Unity's inspector would hold. Objects are built
/// inactive and switched on together at the end, so Awake sees their fields set.
/// </summary>
public static partial class Scenes
{
    public static readonly string[] Names = { "chatfilter", "holeblocker", "rupeeruckus", "skeeball", "speedforce", "ai", "physics", "camera", "buttonlabel", "lobby", "menu", "score" };
    private static readonly List<GameObject> built = new List<GameObject>();
    private static readonly List<GameObject> startInactive = new List<GameObject>();
    /// <summary>
    /// The scenes built so far, in order.
    /// </summary>
    public static readonly List<string> Loaded = new List<string>();

    public static void Build(string name)
    {
        Loaded.Add(name);
        switch (name)
        {
            case "chatfilter": ChatFilterScene(); break;
            case "holeblocker": HoleBlockerScene(); break;
            case "speedforce": SpeedforceScene(); break;
            case "rupeeruckus": RupeeRuckusScene(); break;
            case "skeeball": SkeeballScene(); break;
            case "ai": AiScene(); break;
            case "physics": PhysicsScene(); break;
            case "camera": CameraScene(); break;
            case "buttonlabel": ButtonLabelScene(); break;
            case "lobby": LobbyScene(); break;
            case "menu": MenuScene(); break;
            case "score": ScoreScene(); break;
            default: Console.WriteLine("no scene named " + name); return;
        }
        Activate();
    }

    /// <summary>
    /// An object in the scene (inactive until Activate), or a child of parent.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            built.Add(go);
        }
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    /// An object that the scene holds switched off.
    /// </summary>
    public static GameObject Inactive(GameObject go)
    {
        if (built.Contains(go)) startInactive.Add(go);
        else go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        T c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    public static void Activate()
    {
        foreach (GameObject go in built)
        {
            go.SetActive(!startInactive.Contains(go));
        }
        built.Clear();
        startInactive.Clear();
    }

    /// <summary>
    /// The managers' object, kept across scenes.
    /// </summary>
    public static void CreateManagers()
    {
        GameObject m = Obj("Managers");
        Add<Chronos.Timekeeper>(m);
        Add<BoltEntity>(m);
        Add<LobbyNetworkData>(m);
        Add<PlayerManager>(m);
        Add<GamesManager>(m);
        Add<OptionsManager>(m);
        Add<ControllerInput>(m);
        Add<TransitionManager>(m);
        Add<NetworkManager>(m);
        Add<ProgressionManager>(m);
        Add<StatsManager>(m);
        Add<ChatManager>(m);
        Add<AudioManager>(m);
        Add<SaveManager>(m);
        Add<AI>(m);
        Add<QuitGameMenu>(m);
        Add<NetworkCallbacks>(m);
        UnityEngine.Object.DontDestroyOnLoad(m);
        Activate();
    }

    /// <summary>
    /// A static and persistent chat filter, and the example script with its input field and
    /// output text.
    /// </summary>
    private static void ChatFilterScene()
    {
        Add<ChatFilter>(Obj("ChatFilter"), f => f.dirtyWordList = new List<string>() { "heck", "darn", "crud" });
        GameObject canvas = Obj("Canvas");
        InputField input = Add<InputField>(Obj("Input", canvas.transform));
        Text output = Add<Text>(Obj("Output", canvas.transform));
        Add<CF_ExampleSceneScript>(Obj("Example"), s => { s.input = input; s.output = output; });
    }
}
