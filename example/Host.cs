/*
 * Drives the game from text commands. Start resets the engine and builds the managers and then the
 * named scene. Execute turns each line into one of these: a stretch of simulated time, a gamepad
 * button or axis, a key or typed text, a trigger or collision between two named objects, or a
 * printout of texts or fields. Bad arguments raise CommandError, which Execute prints as one error
 * line, and the command loop moves on to the next line.
 */
using System;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands: time, gamepad and keyboard input, contacts, and a look at the UI texts and
/// at an object.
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
        // The managers object is built and activated before the scene, because the scene builders
        // read PlayerManager.instance and NetworkManager.instance.
        Scenes.CreateManagers();
        Scenes.Build(scene);
    }

    /// <summary>
    /// A line that names no key, object, text or number is reported and skipped.
    /// </summary>
    public static void Execute(string line)
    {
        // Only CommandError is caught here, so any other exception from Run leaves Execute. One
        // example is int.Parse failing on a pad number that isn't a number.
        try
        {
            Run(line);
        }
        catch (CommandError e)
        {
            Console.WriteLine("error: " + e.Message + " in '" + line.Trim() + "'");
        }
    }

    private static void Run(string line)
    {
        // The line is split on single spaces with empty entries dropped, so "  press 0 Jump "
        // gives press, 0, Jump. A first word starting with # makes the whole line a comment.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "wait":
                Engine.Run(Number(w, 1));
                break;
            case "press":
                // press holds the button down for exactly one Engine.Step and then lets go. hold
                // and release split the same thing across two commands.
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
                // The last word is the value, and the words between the pad number and the value
                // form the axis name. For "stick 0 Move Horizontal -1", the join of w[2..3] gives
                // "Move Horizontal" and the value is -1.
                Pad(w).SetAxis(string.Join(" ", w, 2, w.Length - 3), Number(w, w.Length - 1));
                break;
            case "key":
                // KeyCode names match without regard to case, so "key space" finds KeyCode.Space.
                if (w.Length < 2 || !Enum.TryParse(w[1], true, out KeyCode key)) throw new CommandError("no key named " + string.Join(" ", w, 1, w.Length - 1));
                Input.PressKey(key);
                Engine.Step();
                break;
            case "type":
                if (w.Length < 2) throw new CommandError("no text");
                // Substring(5) drops "type" and one space from the trimmed line and keeps the
                // text's own spacing, so "type hi  there" sets "hi  there".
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
            case "inspect":
                Inspect(Find(w[1]));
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

    private static float Number(string[] w, int i)
    {
        // The invariant culture reads "0.5" the same way under any locale. A missing word or a bad
        // number becomes CommandError.
        if (w.Length <= i || !float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float n)) throw new CommandError("no number");
        return n;
    }

    private static GameObject Find(string name)
    {
        GameObject go = Engine.Find(name);
        if (go == null) throw new CommandError("no object named " + name);
        return go;
    }

    private class CommandError : Exception
    {
        public CommandError(string message) : base(message) { }
    }

    /// <summary>
    /// Every active UI text, by object name.
    /// </summary>
    public static void Show()
    {
        foreach (Graphic g in UnityEngine.Object.FindObjectsOfType<Graphic>())
        {
            // Both legacy Text and TextMeshPro texts are printed, and other Graphics such as Image
            // are skipped.
            if (g is Text t) Console.WriteLine(g.name + ": " + t.text);
            if (g is TextMeshProUGUI tmp) Console.WriteLine(g.name + ": " + tmp.text);
        }
    }

    /// <summary>
    /// As Unity's inspector: the object's position, then each component's public fields of
    /// plain types (numbers, booleans, strings, vectors).
    /// </summary>
    public static void Inspect(GameObject go)
    {
        // position is a Transform property, not a field, so it is printed on its own line.
        Console.WriteLine(go.name + " position: " + go.transform.position);
        foreach (Component c in go.GetComponents<Component>())
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                // Only public instance fields are read. Primitives, string, Vector2 and Vector3
                // print through ToString, and anything else, such as references or lists, is
                // skipped.
                if (f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.FieldType == typeof(Vector2) || f.FieldType == typeof(Vector3))
                {
                    Console.WriteLine(c.GetType().Name + "." + f.Name + ": " + f.GetValue(c));
                }
            }
        }
    }
}
