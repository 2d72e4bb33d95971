using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start's commands: each drives the pointer, keys and frames as a player would, and State
/// prints what the screen shows.
/// </summary>
public static class Game
{
    /// <summary>Registers the scenes and opens the title menu, as the app's launch does.</summary>
    public static void Begin()
    {
        Host.quitRequested = false;
        Scenes.Register();
        Host.Load("main");
        Host.Step();
    }

    /// <summary>The active objects whose position the main camera shows.</summary>
    static IEnumerable<GameObject> OnScreen()
    {
        Camera camera = Camera.main;
        return Host.Objects.Where(o =>
        {
            Vector3 p = camera.WorldToScreenPoint(o.transform.position);
            return o.activeInHierarchy && p.x >= 0 && p.x <= camera.pixelWidth && p.y >= 0 && p.y <= camera.pixelHeight;
        });
    }

    static IEnumerable<GameObject> Colliders() =>
        OnScreen().Where(o => o.GetComponent<BoxCollider>() is BoxCollider box && box.enabled);

    /// <summary>Presses and releases the pointer over the named collider on screen.</summary>
    public static bool Tap(string name)
    {
        var target = Colliders().FirstOrDefault(o => o.name == name);
        if (target == null)
        {
            Console.WriteLine("No collider named " + name + " on screen.");
            return false;
        }
        Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
        Drag(p, p, 1);
        return true;
    }

    /// <summary>Drags 300 pixels across the bottom of the screen, where nothing is tapped.</summary>
    public static void Swipe(bool left)
    {
        var right = new Vector3(690, 100, 0);
        var leftEnd = new Vector3(390, 100, 0);
        if (left) Drag(right, leftEnd, 10); else Drag(leftEnd, right, 10);
    }

    static void Drag(Vector3 from, Vector3 to, int heldFrames)
    {
        Input.SetPointer(from, true, true, false);
        Host.Step();
        for (int i = 1; i <= heldFrames; i++)
        {
            Input.SetPointer(from + (to - from) * ((float)i / heldFrames), false, true, false);
            Host.Step();
        }
        Input.SetPointer(to, false, false, true);
        Host.Step();
        Input.SetPointer(to, false, false, false);
    }

    public static void Wait(float seconds) => Host.Run(seconds);

    /// <summary>The back key (Escape) held for one frame.</summary>
    public static void Back()
    {
        Input.SetKey(KeyCode.Escape, true);
        Host.Step();
        Input.SetKey(KeyCode.Escape, false);
    }

    /// <summary>The scene, each shown text as `name: text`, and the tappable colliders as `name[tag]`.</summary>
    public static string State()
    {
        var lines = new List<string> { "scene: " + Host.sceneName };
        foreach (var o in OnScreen())
        {
            var mesh = o.GetComponent<TextMesh>();
            if (mesh != null && !string.IsNullOrEmpty(mesh.text) && mesh.color.a > 0) lines.Add(o.name + ": " + mesh.text);
        }
        lines.Add("colliders: " + string.Join(" ", Colliders().Select(o => o.name + "[" + o.tag + "]")));
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>Runs one typed command; false when the start should end.</summary>
    public static bool Run(string command)
    {
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            case "tap": Tap(argument); break;
            case "swipe" when argument == "left" || argument == "right": Swipe(argument == "left"); break;
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds): Wait(seconds); break;
            case "back": Back(); break;
            case "show": break;
            case "quit": return false;
            default:
                Console.WriteLine("Commands: tap NAME, swipe left|right, wait SECONDS, back, show, quit");
                break;
        }
        return !Host.quitRequested;
    }
}
