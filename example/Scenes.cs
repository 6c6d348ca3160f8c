/*
 * Builds the two scenes in code: Register maps scene 0 to Menu and scene 1 to Level, which Engine
 * runs after removing the previous scene's objects. Both start with Common, which adds the camera,
 * the managers object (saving, localisation, Google Play, sound, developer console) and the
 * HoleImage. Menu then adds Home's four HUDs, and Level adds the Game object with its prefabs and
 * HUDs. Components added here get Awake only on the next frame, so all the wiring is in place
 * before any game script runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes as Unity would load them, with the values an Inspector would hold.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Level;
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // A null parent leaves a root object. On a scene load only roots not marked by
        // DontDestroyOnLoad are removed, and their children go with them.
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Button(string name, Transform parent, Action onClick, string key = null)
    {
        GameObject g = Make(name, parent);
        Button b = g.AddComponent<Button>();
        b.onClick.AddListener(onClick);
        // The caption is a child Text with the button's own name, so Show prints "Play: Play" and
        // the press command finds the button by that name.
        Text t = Label(name, g.transform, name);
        // Without a key the caption stays as given, as for the numbered level buttons.
        if (key != null) t.gameObject.AddComponent<LocalizationText>().key = key;
        return b;
    }

    // An Inspector value of a private [SerializeField] field.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

    static void Common()
    {
        Make("Main Camera").AddComponent<Camera>();
        // Every scene builds a fresh managers object. SaveManager and SoundUtility keep their
        // first instance, and SaveManager keeps its own object across loads, so the copies made by
        // later scenes only stand beside it.
        GameObject managers = Make("Managers");
        SaveManager save = managers.AddComponent<SaveManager>();
        LvlGroup easy = new LvlGroup { LvlName = "Easy", size = "5x5", LvlID = new string[20] };
        // IDs "e1" to "e20", one per level button: Home.OpenGroup copies LvlID[i] into button i.
        for (int i = 0; i < 20; i++) easy.LvlID[i] = "e" + (i + 1);
        save.lvlGroup = new List<LvlGroup> { easy };
        // SaveManager.Awake looks this component up on its own object when no save file exists, so
        // both must sit on managers.
        managers.AddComponent<LocalizationManager>().availableLanguages = new[] { "English", "Polish" };
        managers.AddComponent<GooglePlayUtility>().achievements = new[]
        {
            new AchievementData { name = "First island", ID = "achievement_1", number = 1 },
            new AchievementData { name = "Ten levels", ID = "achievement_10", number = 10 },
            new AchievementData { name = "Twenty levels", ID = "achievement_20", number = 20 },
        };
        SoundUtility sound = managers.AddComponent<SoundUtility>();
        sound.clickSource = Make("Click", managers.transform).AddComponent<AudioSource>();
        sound.clickSource.clip = new AudioClip { name = "click" };
        sound.winSource = Make("Win", managers.transform).AddComponent<AudioSource>();
        sound.winSource.clip = new AudioClip { name = "win" };

        DevConsole console = managers.AddComponent<DevConsole>();
        GameObject panel = Make("Console", managers.transform, false);
        InputField input = Make("Input", panel.transform).AddComponent<InputField>();
        input.onValueChanged.AddListener(text => console.ChangedValueInputField());
        input.onEndEdit.AddListener(text => console.EnteredCmd());
        GameObject hint = Make("HintBox", panel.transform, false);
        Label("HintText", hint.transform, "");
        GameObject logPref = Make("Log");
        logPref.AddComponent<Text>();
        // Taken out of the scene, the log line serves only as a template for Instantiate.
        Engine.Prefab(logPref);
        // These names must match DevConsole's private fields; GetField gives null for any other
        // name, and SetValue then throws.
        Set(console, "LogPref", logPref);
        Set(console, "logContainer", Make("Logs", panel.transform));
        Set(console, "hintContainer", hint);
        Set(console, "console", panel);
        Set(console, "commandInputField", input);
        // DevCommands.Start adds its command names to DevConsole.instance.hintList, which works
        // because Engine runs every Awake before any Start.
        managers.AddComponent<DevCommands>();

        HoleImage hole = Make("HoleImage").AddComponent<HoleImage>();
        hole.minSize = 0.2f;
        hole.MaxSize = 10;
        hole.speedHide = 10;
        Make("Hole", hole.transform, false);
    }

    static void Menu()
    {
        Common();
        Home home = Make("Home").AddComponent<Home>();
        Transform menu = Hud(home, Home.TypesHUD.Menu);
        Button("Play", menu, () => home.ShowHUD(Home.TypesHUD.Groups), "play");
        Button("Settings", menu, () => home.ShowHUD(Home.TypesHUD.Settings), "settings");

        Transform groups = Hud(home, Home.TypesHUD.Groups);
        GroupInfo group = Make("Easy", groups).AddComponent<GroupInfo>();
        // The listener reads lvlName when clicked, so it can be added before lvlName is set below.
        group.gameObject.AddComponent<Button>().onClick.AddListener(() => home.OpenGroup(group.lvlName.text));
        group.lvlName = Label("GroupName", group.transform, "Easy");
        group.size = Label("GroupSize", group.transform, "5x5");
        group.star = Label("GroupProgress", group.transform, "");
        Button("Back", groups, () => home.ShowHUD(Home.TypesHUD.Menu), "back");

        Transform levels = Hud(home, Home.TypesHUD.Levels);
        // Replaces the empty array that AddComponent gave; the 20 buttons match the 20 IDs made in
        // Common.
        home.lvlButtons = new LvlInfo[20];
        for (int i = 0; i < 20; i++)
        {
            LvlInfo lvl = null;
            // lvl is declared inside the loop, so each lambda captures its own variable, which
            // holds the button's LvlInfo by the time it is clicked.
            lvl = home.lvlButtons[i] = Button((i + 1).ToString(), levels, () => home.OpenLevel(lvl)).gameObject.AddComponent<LvlInfo>();
        }
        Button("Back", levels, () => home.ShowHUD(Home.TypesHUD.Groups), "back");

        Transform settings = Hud(home, Home.TypesHUD.Settings);
        Button("English", settings, () => LocalizationManager.Instance.ChangeLanguage("English"), "english");
        Button("Polish", settings, () => LocalizationManager.Instance.ChangeLanguage("Polish"), "polish");
        Button("Login", settings, () => GooglePlayUtility.instance.LoginButton(), "login");
        Button("Achievements", settings, () => GooglePlayUtility.instance.ShowAchievements(), "achievements");
        Button("Back", settings, () => home.ShowHUD(Home.TypesHUD.Menu), "back");
    }

    static Transform Hud(Home home, Home.TypesHUD type)
    {
        // Each HUD root starts hidden; Home.Start shows one of them through ShowHUD.
        GameObject g = Make(type.ToString(), null, false);
        // huds is a serialised List, so AddComponent left it empty rather than null, and Add
        // works.
        home.huds.Add(new HUDs { name = type.ToString(), type = type, obj = g });
        return g.transform;
    }

    static void Level()
    {
        Common();
        GameObject gameObject = Make("Game");
        Game game = gameObject.AddComponent<Game>();
        gameObject.AddComponent<Player>();
        GameObject island = Make("Island");
        island.AddComponent<ObjectInfo>();
        island.AddComponent<SpriteRenderer>();
        island.AddComponent<CircleCollider2D>();
        // The island, with the collider that Physics2D.Raycast finds under the mouse, becomes a
        // prefab held in game.pref.
        Engine.Prefab(island);
        game.pref = island;
        game.shaderLine = new Shader();
        game.lineMaterial = new Material();
        game.lineConnectMaterial = new Material();
        game.lineConnectMaterial2 = new Material();
        game.HintMaterial = new Material();
        game.AvailableColours = new[] { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f), new Color(0.9f, 0.8f, 0.2f) };
        // CreateDoubleLine moves the two lines half of this, 0.05, to either side of the centre
        // line.
        game.DistanceBetweenConnections = 0.1f;
        game.LevelName = Label("LevelName", null, "Level");

        game.standartHUD = Make("StandardHUD");
        Button("Hint", game.standartHUD.transform, game.ShowRandomHint);
        Button("Restart", game.standartHUD.transform, game.RestartLevel);
        Button("Back", game.standartHUD.transform, game.BackToMenu);
        game.AdsButton = Button("AD", game.standartHUD.transform, game.WatchAD).gameObject;
        game.finishHUD = Make("FinishHUD", null, false);
        Button("Next", game.finishHUD.transform, game.GoToNextLvl);
        Button("Replay", game.finishHUD.transform, game.RestartLevelAfterFinish);
        Button("Menu", game.finishHUD.transform, game.BackToMenu);
        game.darkScreenHUD = Make("DarkScreen", null, false);
        game.particle = Make("Particles").AddComponent<ParticleSystem>();

        GameObject reward = Make("RewardScreen");
        Label("RewardText", reward.transform, "+1 hint");
        Engine.Prefab(reward);
        game.rewardScreenPref = reward;
        GameObject music = Make("Music");
        music.AddComponent<GameMusic>();
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
        Engine.Prefab(music);
        game.musicPref = music;
    }
}
