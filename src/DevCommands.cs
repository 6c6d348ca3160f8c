using System.Collections.Generic;
using UnityEngine;

public class DevCommand
{
    /// <summary>
    /// How the command's arguments read in the console's hints, such as "&lt;size&gt;".
    /// </summary>
    public string arg;
    public System.Action<string[]> run;

    public DevCommand(string Arg, System.Action<string[]> Run)
    {
        arg = Arg;
        run = Run;
    }
}

/// <summary>
/// The console's commands, by lower-case name; they drive the level editor in Game.
/// </summary>
public class DevCommands : MonoBehaviour
{
    public static DevCommands Instance;
    public Dictionary<string, DevCommand> commands = new Dictionary<string, DevCommand>();

    private void Awake()
    {
        if (Instance != null) return;
        Instance = this;
        commands.Add("new", new DevCommand("<size>", NewLevel));
        commands.Add("save", new DevCommand("<name>", args => Game.Instance.SaveLevel(args[0])));
        commands.Add("load", new DevCommand("<name>", args => Game.Instance.LoadLevelEditor(args[0])));
        // Switches between picking islands (on) and drawing lines with Player (off).
        commands.Add("editor", new DevCommand("", args => Game.Instance.editorIsAvtive = !Game.Instance.editorIsAvtive));
    }
    private void Start()
    {
        if (Instance != this) return;
        foreach (var name in commands.Keys)
        {
            DevConsole.instance.hintList.Add(name.ToLower());
        }
    }
    /// <summary>
    /// Every entered name goes into the console's history, and the history walk starts again from
    /// its end.
    /// </summary>
    public void ExecuteCmd(string name, string[] args)
    {
        DevConsole.instance.historyCmd.Add(name);
        DevConsole.instance.historyIndex = DevConsole.instance.historyCmd.Count;
        DevCommand command;
        if (!commands.TryGetValue(name.ToLower(), out command))
        {
            DevConsole.instance.Print("Command '" + name + "' doesn't exist!!!");
            return;
        }
        if (command.arg.Length > 0 && (args.Length == 0 || args[0].Length == 0))
        {
            PrintUsage(name);
            return;
        }
        command.run(args);
    }
    private void PrintUsage(string name)
    {
        DevConsole.instance.Print("Command '" + name + "' takes " + commands[name.ToLower()].arg);
    }
    /// <summary>
    /// Switches the editor on, as LoadLevelEditor does, and makes an empty grid of the given size.
    /// </summary>
    private void NewLevel(string[] args)
    {
        int size;
        if (!int.TryParse(args[0], out size))
        {
            PrintUsage("new");
            return;
        }
        Game.Instance.editorIsAvtive = true;
        Game.Instance.CreateNewGame(size);
    }
}
