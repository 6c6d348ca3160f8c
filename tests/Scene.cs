using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example joins it: each test starts from no save file, with the scenes the
/// example builds and its typed commands.
/// </summary>
public abstract class Scene : IDisposable
{
    protected static readonly string SaveFile = Application.persistentDataPath + "/data.json";

    /// <summary>The levels' folder, which a test may move aside as on a fresh install.</summary>
    protected static readonly string Levels = Application.persistentDataPath + "/Resources/lvl";

    protected Scene()
    {
        Dispose();
    }

    public void Dispose()
    {
        Engine.Clear();
        File.Delete(SaveFile);
        if (Directory.Exists(Levels + "-kept"))
        {
            if (Directory.Exists(Levels)) Directory.Delete(Levels, true);
            Directory.Move(Levels + "-kept", Levels);
        }
        File.Delete(Levels + "/ID_mylevel.json");
        PlayGamesPlatform.refuseSignIn = false;
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Typed.Run(line);
    }

    /// <summary>Stops the program and starts it again at a scene, keeping the save file.</summary>
    protected static void Restart(int scene)
    {
        Engine.Clear();
        Typed.Start(scene);
    }

    protected static void OpenLevel(int number) => Run("press Play", "press Easy", "press " + number);

    protected static string Text(string name) => UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.name == name).text;

    protected static string ShownHUD() => Home.Instance.huds.Single(h => h.obj.activeSelf).name;

    protected static bool Logged(string message) => Engine.All<LogInfo>().Any(l => l.logMessage == message);

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static GameData Saved() => SaveUtility.Load<GameData>("data");

    protected static ObjectInfo Island(int x, int y) => UnityEngine.Object.FindObjectsOfType<ObjectInfo>().First(i => i.x == x && i.y == y);

    protected static void Drag(ObjectInfo from, ObjectInfo to) => Drag(from.transform.position, to.transform.position);

    protected static void Drag(Vector3 from, Vector3 to) => Run(FormattableString.Invariant($"drag {from.x} {from.y} {to.x} {to.y}"));

    /// <summary>Builds every line of the level's solution, a double one by two drags.</summary>
    protected static void Solve()
    {
        foreach (var island in UnityEngine.Object.FindObjectsOfType<ObjectInfo>())
        {
            foreach (var hint in island.HintConnect)
            {
                ObjectInfo other = hint.Key.GetComponent<ObjectInfo>();
                if (island.index > other.index) continue;
                Drag(island, other);
                if (hint.Value.doubleLine) Drag(island, other);
            }
        }
    }
}
