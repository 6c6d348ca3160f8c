/*
 * Plays bundled levels from the menu, where OpenLevel opens a level by number, Drag joins islands
 * named by grid coordinates and Solve completes the open level. The tests cover finishing a level:
 * finish HUD, particles, win sound, saved progress and an achievement. They also check which drags
 * build a bridge, progress that moves only for the next unsolved level, and the Restart, Next,
 * Back and Escape controls. The last ones cover music kept across levels, what a hint costs and
 * the ad reward.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Scene
{
    /// <summary>
    /// Counts LineRenderers named Line, so a double bridge counts as two.
    /// </summary>
    static int Lines() => Object.FindObjectsOfType<LineRenderer>().Count(l => l.name == "Line");

    [Fact]
    public void SolvingALevelFinishesItOnceAndSavesProgress()
    {
        Typed.Start(0);
        OpenLevel(1);
        // Level 1: (0,4)=(2,4) double and (2,4)-(3,4) single.
        Drag(Island(0, 4), Island(3, 4));
        Drag(Island(0, 4), Island(2, 4));
        Drag(Island(2, 4), Island(3, 4));
        Assert.False(Game.Instance.finishHUD.activeSelf);
        Drag(Island(0, 4), Island(2, 4));
        Assert.True(Game.Instance.finishHUD.activeSelf);
        Assert.False(Game.Instance.standartHUD.activeSelf);
        Assert.True(Game.Instance.particle.isPlaying);
        Assert.True(SoundUtility.Instance.winSource.isPlaying);
        // Both countLevelDone and the saved c become 1. The achievement id is read from the
        // ShowAchievementsUI output, which the stub logs for each unlocked id.
        Assert.Equal(1, SaveManager.Instance.lvlGroup[0].countLevelDone);
        Assert.Equal(1, Saved().levelProgress[0].c);
        Assert.Contains("achievement_1", Output(Social.ShowAchievementsUI));
        Run("press Menu", "press Back");
        Assert.Equal("1/20", Text("GroupProgress"));
    }

    [Fact]
    public void OnlyDragsBetweenIslandsInOneRowOrColumnJoinThem()
    {
        Typed.Start(0);
        OpenLevel(2);
        // Level 2: (1,1)-(1,4) single and (1,4)=(3,4) double.
        Drag(Island(1, 1), Island(3, 4));
        Drag(Island(1, 1), Island(1, 1));
        Drag(Island(1, 1).transform.position, Vector3.zero);
        Drag(Vector3.zero, Island(1, 4).transform.position);
        Assert.Equal(0, Lines());
        Drag(Island(1, 4), Island(3, 4));
        // The solution entry turns done only when the bridge matches it, here after the reversed
        // second drag makes it double.
        GameConnectionInfo solution = Island(3, 4).HintConnect[Island(1, 4).gameObject];
        Assert.False(solution.done);
        Drag(Island(3, 4), Island(1, 4));
        Assert.True(solution.done);
        // A third drag on the double bridge leaves it double, with two lines.
        Drag(Island(1, 4), Island(3, 4));
        Assert.Equal(2, Lines());
        Assert.True(Island(3, 4).connect[Island(1, 4).gameObject].doubleLine);
        Drag(Island(1, 1), Island(1, 4));
        Assert.True(Island(1, 1).HintConnect[Island(1, 4).gameObject].done);
    }

    [Fact]
    public void ProgressMovesOnlyForTheNextLevelAndNotOnReplay()
    {
        Typed.Start(0);
        // Level 3 is past the next unsolved one, so solving it leaves progress at 0. Solving level
        // 1, then replaying it, which clears the bridges and the HUD, and solving it again moves
        // progress only to 1.
        OpenLevel(3);
        Solve();
        Assert.True(Game.Instance.finishHUD.activeSelf);
        Assert.Equal(0, SaveManager.Instance.data.levelProgress[0].c);
        Run("press Menu");
        OpenLevel(1);
        Solve();
        Run("press Replay");
        Assert.False(Game.Instance.finishHUD.activeSelf);
        Assert.Equal(0, Lines());
        Solve();
        Assert.True(Game.Instance.finishHUD.activeSelf);
        Assert.Equal(1, SaveManager.Instance.data.levelProgress[0].c);
    }

    [Fact]
    public void RestartNextAndBackButtons()
    {
        Typed.Start(0);
        OpenLevel(1);
        Drag(Island(2, 4), Island(3, 4));
        Run("press Restart");
        Assert.Equal(0, Lines());
        Solve();
        Run("press Next");
        Assert.Equal("Level-2", Text("LevelName"));
        Run("key Escape");
        Assert.Equal("Levels", ShownHUD());
        // After level 20, Next has no level left and returns to the Levels screen on Home.
        Run("press 20");
        Solve();
        Run("press Next");
        Assert.True(Home.Instance != null);
        Assert.Equal("Levels", ShownHUD());
    }

    [Fact]
    public void MusicIsKeptAcrossLevelsAndMadeAgainAfterTheMenu()
    {
        Typed.Start(0);
        OpenLevel(1);
        // This GameMusic survives Restart and Next as the only one. Back destroys it, and opening
        // level 1 again makes a new one.
        GameMusic music = Object.FindObjectOfType<GameMusic>();
        Run("press Restart");
        Solve();
        Run("press Next");
        Assert.Same(music, Object.FindObjectsOfType<GameMusic>().Single());
        Run("press Back");
        Assert.Empty(Object.FindObjectsOfType<GameMusic>());
        Run("press 1");
        Assert.NotSame(music, Object.FindObjectsOfType<GameMusic>().Single());
    }

    [Fact]
    public void AHintShowsAnUnbuiltLineAndCostsOneOnlyWhenGiven()
    {
        Typed.Start(0);
        OpenLevel(1);
        // With (2,4)-(3,4) built, Hint shows the unbuilt (0,4)-(2,4) bridge as a four-point line
        // and costs one of 3 hints. A second press costs nothing, and with 0 hints the hint is not
        // shown.
        Drag(Island(2, 4), Island(3, 4));
        Run("press Hint");
        Assert.Equal(2, SaveManager.Instance.data.AmountHints);
        LineRenderer hint = Object.FindObjectsOfType<LineRenderer>().Single(l => l.name == "Hint");
        Assert.Equal(4, hint.positionCount);
        Assert.True(Island(0, 4).HintConnect[Island(2, 4).gameObject].showHint);
        Run("press Hint");
        Assert.Equal(2, SaveManager.Instance.data.AmountHints);
        SaveManager.Instance.data.AmountHints = 0;
        Run("press Restart", "press Hint");
        Assert.Equal(0, SaveManager.Instance.data.AmountHints);
        Assert.False(Island(0, 4).HintConnect[Island(2, 4).gameObject].showHint);
    }

    [Fact]
    public void AWatchedAdGivesASavedHintAndTheRewardScreen()
    {
        Typed.Start(0);
        OpenLevel(1);
        // The stub ad always finishes, so pressing AD takes the starting 3 hints to 4 in the saved
        // file.
        Run("press AD");
        Assert.Equal(4, Saved().AmountHints);
        Assert.Equal("+1 hint", Text("RewardText"));
    }
}
