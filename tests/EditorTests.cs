/*
 * Drives the level editor and the developer console through the Scene helpers, where Run feeds
 * scripted input such as type, enter, click, key and button. After Typed.Start(1) the editor is
 * active. One test builds a 5-by-5 level, selects two cells, bridges them, saves, reloads and then
 * plays the level to its finish HUD. The others check opening the console, counting repeated
 * messages, entry layout, prefix hints, walking the history and errors for missing arguments.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests : Scene
{
    /// <summary>
    /// Single throws unless exactly one InputField exists, so every use also checks that the
    /// console has only one field.
    /// </summary>
    static InputField Field => Engine.All<InputField>().Single();

    /// <summary>
    /// Types the line into the console field and presses enter, so the line runs as one console
    /// command.
    /// </summary>
    static void Command(string line) => Run("type " + line, "enter");

    static string HintBox => Text("HintText");

    /// <summary>
    /// Unlike HintBox, which reads the hint's text, this reports whether the hint object is active
    /// in the hierarchy.
    /// </summary>
    static bool HintShown => Engine.All<Text>().Single(t => t.name == "HintText").gameObject.activeInHierarchy;

    static int Selected() => Game.Instance.gridObject.Count(o => o.selected);

    [Fact]
    public void TheEditorMakesSavesAndLoadsALevelThatCanBePlayed()
    {
        Typed.Start(1);
        Assert.True(Game.Instance.editorIsAvtive);
        // The command new 5 builds a 5-by-5 grid, which gives 25 ObjectInfo objects.
        Command("new 5");
        Assert.Equal(25, Object.FindObjectsOfType<ObjectInfo>().Length);
        // The point (0,0) is clicked twice, and after the four clicks exactly two grid cells count
        // as selected.
        Run("click -2.3 2.3", "click 0 2.3", "click 0 0", "click 0 0");
        Assert.Equal(2, Selected());
        Assert.Equal(0.1f, Island(0, 2).GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1f, Island(0, 0).GetComponent<SpriteRenderer>().color.a);
        Assert.False(Game.Instance.finishHUD.activeSelf);
        // After the editor command only two ObjectInfo objects remain, matching the two selected
        // cells.
        Command("editor");
        Assert.Equal(2, Object.FindObjectsOfType<ObjectInfo>().Length);
        // Dragging the same pair twice makes a double bridge, which the reloaded level still has.
        Drag(Island(0, 0), Island(2, 0));
        Drag(Island(0, 0), Island(2, 0));
        // Moves the Levels folder aside, and the save is then expected under the persistent data
        // path with an ID_ prefix.
        Directory.Move(Levels, Levels + "-kept");
        Command("save mylevel");
        Assert.True(Logged("File 'mylevel' saved!!!"));
        Assert.True(File.Exists(Application.persistentDataPath + "/Resources/lvl/ID_mylevel.json"));
        // The command new 4 shrinks the grid to 16 cells, so the load below visibly brings back
        // 25.
        Command("new 4");
        Assert.Equal(16, Game.Instance.gridObject.Length);
        Command("load mylevel");
        Assert.Equal(25, Game.Instance.gridObject.Length);
        Assert.Equal(2, Selected());
        Assert.True(Island(2, 0).connect[Island(0, 0).gameObject].doubleLine);
        Command("load nothing");
        Assert.True(Logged("File 'nothing' doesn't exist!!!"));

        // Setting levelID before reloading scene 1 opens that level for play instead of the
        // editor, and one frame lets the scene start.
        SaveManager.Instance.levelID = "mylevel";
        Application.LoadLevel(1);
        Typed.Frames(1);
        Assert.False(Game.Instance.editorIsAvtive);
        Solve();
        Assert.True(Game.Instance.finishHUD.activeSelf);
    }

    [Fact]
    public void TheConsoleOpensRunsCommandsHintsAndWalksItsHistory()
    {
        Typed.Start(1);
        GameObject panel = Field.transform.parent.gameObject;
        Run("button Console");
        Assert.True(panel.activeSelf);
        // Running the same unknown command twice gives one entry that ends in the count (2), not
        // two entries.
        Command("nope");
        Command("nope");
        Assert.Equal(" >>> Command 'nope' doesn't exist!!! (2)", Text("Command 'nope' doesn't exist!!!"));
        // A two-line print measures 40 high under the stub's 20 a line, and the older nope entry
        // is then expected at y 50.
        DevConsole.instance.Print("two\nlines");
        Assert.Equal(50f, Engine.All<LogInfo>().Single(l => l.logMessage == "Command 'nope' doesn't exist!!!").GetComponent<RectTransform>().localPosition.y);
        Command("new 5");
        // Typing n hints the matching command with its argument, and an empty entry hides the
        // hint.
        Run("type n");
        Assert.Equal(" new <size>", HintBox);
        Run("type ");
        Assert.False(HintShown);
        // History holds nope, nope and new, recalled as the name and a space. The first Up shows
        // index 2, three more stop at 0, and four Downs pass the end to index 3, which clears the
        // field.
        Run("key UpArrow");
        Assert.Equal("new ", Field.text);
        Run("key UpArrow", "key UpArrow", "key UpArrow");
        Assert.Equal("nope ", Field.text);
        Assert.Equal(0, DevConsole.instance.historyIndex);
        Run("key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow");
        Assert.Equal("", Field.text);
        Assert.Equal(3, DevConsole.instance.historyIndex);
        Run("button Console");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void HintsMatchPrefixesAndCommandsReportMissingArguments()
    {
        Typed.Start(1);
        // The capital S still finds save, so hints match without regard to case, and typing e
        // replaces the text and hints editor.
        Run("button Console", "type S");
        Assert.Equal(" save <name>", HintBox);
        Run("type e");
        Assert.Equal(" editor ", HintBox);
        Run("type new 5");
        Assert.False(HintShown);
        // Both new and new five report the missing size as one entry counted (2). Save with an
        // empty name reports the missing name, and none of them builds a grid.
        Command("new");
        Command("new five");
        Command("save ");
        Assert.True(Logged("Command 'new' takes <size>"));
        Assert.Equal(" >>> Command 'new' takes <size> (2)", Text("Command 'new' takes <size>"));
        Assert.True(Logged("Command 'save' takes <name>"));
        Assert.Empty(Game.Instance.gridObject);
    }
}
