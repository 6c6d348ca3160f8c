/*
 * Drives the game from standard input. Main loads the scene named by the first argument (scene 0
 * if there is none), then runs one typed command per line until input ends. Start registers the
 * scene builders with Engine, asks for the scene and runs a second of frames. The load happens at
 * the end of the first of those frames, and the new objects then get Awake and Start. Each command
 * sets Input or calls a UI callback, then Run plays another second of frames.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's input: one typed command a line, then a second of frames.
/// </summary>
public static class Typed
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped, and trimming keeps a leading space from making the command
            // word empty.
            if (line.Trim().Length > 0) Run(line.Trim());
        }
    }

    /// <summary>Loads a scene as pressing Play on it in Unity does.</summary>
    public static void Start(int scene)
    {
        Scenes.Register();
        Application.LoadLevel(scene);
        Frames(1);
    }

    public static void Frames(float seconds)
    {
        // One second at the fixed 1/60 step rounds to 60 frames and half a second to 30; anything
        // under half a frame runs none.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Engine.Frame();
    }

    static float F(string value) => float.Parse(value, CultureInfo.InvariantCulture);

    /// <summary>
    /// Each call is one frame. Input.EndFrame keeps this held state as the previous one, so a held
    /// call followed by a released call reads as a button down and then a button up.
    /// </summary>
    static void Mouse(float x, float y, bool held)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseHeld = held;
        Engine.Frame();
    }

    public static void Run(string line)
    {
        string[] p = line.Split(' ');
        // Takes everything after the first space, so "press Play" gives "Play"; a bare command
        // gives an empty string.
        string rest = line.Length > p[0].Length ? line.Substring(p[0].Length + 1) : "";
        InputField field = Engine.All<InputField>().FirstOrDefault();
        switch (p[0])
        {
            case "press":
                // Only buttons on active objects are found, so a hidden HUD's buttons cannot be
                // pressed; of several with the same name, the first one created wins.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == rest);
                if (button == null) Console.WriteLine("No active button '" + rest + "'");
                else button.onClick.Invoke();
                break;
            case "click":
                Mouse(F(p[1]), F(p[2]), true);
                Mouse(F(p[1]), F(p[2]), false);
                break;
            case "drag":
                Mouse(F(p[1]), F(p[2]), true);
                Mouse(F(p[3]), F(p[4]), false);
                break;
            case "key":
                Input.keysDown.Add(Enum.Parse<KeyCode>(p[1]));
                Engine.Frame();
                break;
            case "button":
                Input.buttonsDown.Add(p[1]);
                Engine.Frame();
                break;
            case "type":
                field.text = rest;
                field.onValueChanged.Invoke(rest);
                break;
            case "enter":
                field.onEndEdit.Invoke(field.text);
                break;
            case "wait":
                Frames(F(p[1]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command '" + p[0] + "'");
                // Returning here skips the second of frames, so an unknown command does not
                // advance time.
                return;
        }
        Frames(1);
    }

    /// <summary>Prints each active text and input field, island and line.</summary>
    public static void Show()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
        foreach (var field in UnityEngine.Object.FindObjectsOfType<InputField>())
        {
            Console.WriteLine(field.name + ": " + field.text);
        }
        foreach (var island in UnityEngine.Object.FindObjectsOfType<ObjectInfo>())
        {
            bool selected = Game.Instance.gridObject[island.index].selected;
            Console.WriteLine("island " + island.name + " at " + island.transform.position + (selected ? " selected" : ""));
        }
        foreach (var line in UnityEngine.Object.FindObjectsOfType<LineRenderer>())
        {
            Console.WriteLine("line " + line.name + ": " + string.Join(" ", line.points));
        }
    }
}
