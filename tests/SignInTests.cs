/*
 * Tests sign-in through the game's typed commands. The first sign-in result at start is saved as
 * loginType, and later starts leave it unchanged. The Settings login button toggles sign-in, and
 * achievements earned before signing in are shown once signed in.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SignInTests : Scene
{
    [Fact]
    public void SignInAtStartSavesItsFirstResultOnly()
    {
        Typed.Start(0);
        // Sign-in is still pending half a second after start and is done by one second.
        Run("wait 0.5");
        Assert.False(Social.localUser.authenticated);
        Run("wait 0.5");
        Assert.True(Social.localUser.authenticated);
        Assert.True(Logged("Zalogowany"));
        Assert.Equal(1, Saved().loginType);
        PlayGamesPlatform.refuseSignIn = true;
        Restart(0);
        Run("wait 3");
        Assert.True(Logged("Nie zalowogany"));
        Assert.Equal(1, Saved().loginType);

        // Dispose deletes the save file, so this start runs again as a first run.
        Dispose();
        PlayGamesPlatform.refuseSignIn = true;
        Typed.Start(0);
        Run("wait 3");
        Assert.Equal(2, Saved().loginType);
        PlayGamesPlatform.refuseSignIn = false;
        Restart(0);
        // With loginType 2 saved, a start stays signed out even though sign-in is now allowed.
        Run("wait 4");
        Assert.False(Social.localUser.authenticated);
    }

    [Fact]
    public void TheLoginButtonSignsInAndOut()
    {
        Typed.Start(0);
        Run("wait 3", "press Settings");
        Assert.True(Social.localUser.authenticated);
        Run("press Login");
        Assert.False(Social.localUser.authenticated);
        Run("press Login");
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void AchievementsUpToTheLevelsDoneAreReportedAndShownAfterSigningIn()
    {
        Typed.Start(0);
        SaveManager.Instance.lvlGroup[0].countLevelDone = 12;
        GooglePlayUtility.instance.CheckAchievements();
        Run("wait 3", "press Settings", "press Login");
        Assert.False(Social.localUser.authenticated);
        // Pressing Achievements while signed out signs in first, and with twelve levels done it
        // shows achievement_10 but not achievement_20.
        string shown = Output(() => Run("press Achievements"));
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("achievement_10", shown);
        Assert.DoesNotContain("achievement_20", shown);
    }
}
