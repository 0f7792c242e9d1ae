using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands: time, gamepad and keyboard input, contacts, and a look at the UI texts.
/// </summary>
public static class Host
{
    /// <summary>
    /// A fresh engine with the managers' object, then the named scene.
    /// </summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        Scenes.Loaded.Clear();
        Engine.sceneBuilder = Scenes.Build;
        Scenes.CreateManagers();
        Scenes.Build(scene);
    }

    public static void Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "wait":
                Engine.Run(Number(w[1]));
                break;
            case "press":
                Pad(w).SetButton(w[2], true);
                Engine.Step();
                Pad(w).SetButton(w[2], false);
                break;
            case "hold":
                Pad(w).SetButton(w[2], true);
                break;
            case "release":
                Pad(w).SetButton(w[2], false);
                break;
            case "stick":
                Pad(w).SetAxis(string.Join(" ", w, 2, w.Length - 3), Number(w[w.Length - 1]));
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                Engine.Step();
                break;
            case "type":
                Input.inputString = line.Trim().Substring(5);
                Engine.Step();
                break;
            case "trigger":
                Engine.Trigger(Find(w[1]), Find(w[2]));
                break;
            case "untrigger":
                Engine.Untrigger(Find(w[1]), Find(w[2]));
                break;
            case "collide":
                Engine.Collide(Find(w[1]), Find(w[2]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    private static Rewired.Player Pad(string[] w)
    {
        return Rewired.ReInput.players.GetPlayer(int.Parse(w[1]));
    }

    private static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    private static GameObject Find(string name)
    {
        GameObject go = Engine.Find(name);
        if (go == null) throw new ArgumentException("no object named " + name);
        return go;
    }

    /// <summary>
    /// Every active UI text, by object name.
    /// </summary>
    public static void Show()
    {
        foreach (Graphic g in UnityEngine.Object.FindObjectsOfType<Graphic>())
        {
            if (g is Text t) Console.WriteLine(g.name + ": " + t.text);
            if (g is TextMeshProUGUI tmp) Console.WriteLine(g.name + ": " + tmp.text);
        }
    }
}
