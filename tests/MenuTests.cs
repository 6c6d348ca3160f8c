/*
 * Tests scene 0, the menu: the hole-image reveal at start and the Play screen's group progress. It
 * checks a new save's defaults, its write to disk and its reload, and the startup language taken
 * from the UI culture. It covers opening a level through the closing hole image and coming back, a
 * language switch that survives a restart, and the console report for a missing level. State is
 * read through Text, Saved and SaveFile from the Scene base.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
    [Fact]
    public void StartShowsTheMenuAfterTheRevealAndTheGroupProgress()
    {
        Typed.Start(0);
        // The check lets the reveal stop anywhere from MaxSize less half of minSize upward, so a
        // last step short of MaxSize still passes.
        Run("wait 1");
        HoleImage hole = Object.FindObjectOfType<HoleImage>();
        Assert.False(hole.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(hole.transform.localScale.x >= hole.MaxSize - hole.minSize * 0.5);
        Assert.Equal("Play", Text("Play"));
        Run("press Play");
        Assert.Equal("Easy", Text("GroupName"));
        Assert.Equal("0/20", Text("GroupProgress"));
    }

    [Fact]
    public void ANewSaveIsWrittenEncryptedAndReadBack()
    {
        Typed.Start(0);
        // A new save starts with 3 hints, one progress entry for Easy and the language that
        // ChoiceStartupLanguage picks.
        GameData data = SaveManager.Instance.data;
        Assert.Equal(3, data.AmountHints);
        Assert.Equal("Easy", data.levelProgress.Single().n);
        Assert.Equal(LocalizationManager.Instance.ChoiceStartupLanguage(), data.language);
        data.AmountHints = 7;
        // Gives time for the save to be written, and the file must not show the field name
        // AmountHints in plain text.
        Run("wait 3");
        Assert.DoesNotContain("AmountHints", File.ReadAllText(SaveFile));
        // Restart reads the save from the file, so a count of 7 proves the change reached disk.
        Restart(0);
        Assert.Equal(7, SaveManager.Instance.data.AmountHints);
        Assert.Equal(data.language, SaveManager.Instance.data.language);
    }

    [Fact]
    public void StartupLanguageIsTheMachinesWhenListedElseTheDefault()
    {
        // A bare manager is built outside any scene, and the UI culture is restored in finally so
        // later tests see the original.
        LocalizationManager manager = new GameObject().AddComponent<LocalizationManager>();
        manager.availableLanguages = new[] { "English", "Polish" };
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("pl-PL");
            // The culture pl-PL maps to Polish, which is listed, while German isn't listed, so
            // English comes back.
            Assert.Equal("Polish", manager.ChoiceStartupLanguage());
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal("English", manager.ChoiceStartupLanguage());
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void ALevelOpensThroughTheHoleImageWithOnlyItsIslandsAndBackReturns()
    {
        Typed.Start(0);
        Run("press Play", "press Easy");
        // Clicks the level button through its onClick. Right after, the hole image is closing and
        // Game.Instance is still null until one frame passes.
        Object.FindObjectsOfType<UnityEngine.UI.Button>().First(b => b.name == "3").onClick.Invoke();
        Assert.True(Object.FindObjectOfType<HoleImage>().closing);
        Assert.True(Game.Instance == null);
        Typed.Frames(1);
        Assert.Equal("Level-3", Text("LevelName"));
        Assert.False(Object.FindObjectOfType<HoleImage>().transform.GetChild(0).gameObject.activeSelf);
        // Compares island indexes on screen with those in the lvl/ID_e3 resource, sorting both
        // sides so that order doesn't matter.
        SaveData level = SaveUtility.LoadResources<SaveData>("lvl/ID_e3");
        Assert.Equal(level.obj.Select(o => o.index).OrderBy(i => i), Object.FindObjectsOfType<ObjectInfo>().Select(i => i.index).OrderBy(i => i));
        Run("press Back");
        Assert.True(Home.Instance != null);
        Assert.Equal("Levels", ShownHUD());
    }

    [Fact]
    public void TheLanguageChangesEveryTextAndIsKept()
    {
        Typed.Start(0);
        // Texts switch to Polish at once, Back included, and the menu's Play reads Graj after
        // returning.
        Run("press Settings", "press Polish");
        Assert.Equal("Polski", Text("Polish"));
        Assert.Equal("Wstecz", Text("Back"));
        Run("press Back");
        Assert.Equal("Graj", Text("Play"));
        Restart(0);
        Assert.Equal("Polish", Saved().language);
        Assert.Equal("Graj", Text("Play"));
        Run("press Settings", "press English");
        Assert.Equal("English", Text("English"));
    }

    [Fact]
    public void AMissingLevelIsReportedInTheConsole()
    {
        Typed.Start(1);
        // Starts scene 1 so that the console exists, then loads a level that has no file.
        Game.Instance.LoadLevel("missing");
        Assert.True(Logged("File 'missing' doesn't exist!!!"));
    }
}
