/*
 * Sets up the Play Games platform with saved games enabled and handles sign-in, the achievements
 * UI and achievement reporting through Unity's Social API. Start reads the stored loginType from
 * SaveManager and schedules a sign-in after three seconds when that value is 0 or 1. A sign-in
 * attempt made while loginType is 0 stores 1 on success or 2 on failure and saves it, so a failed
 * first attempt turns off later automatic sign-ins. CheckAchievements compares the total number of
 * completed levels with each achievement's threshold.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GooglePlayUtility : MonoBehaviour
{
    public static GooglePlayUtility instance;

    public AchievementData[] achievements;

    /// <summary>
    /// The code treats 0 as undecided and writes 1 after a successful sign-in and 2 after a failed
    /// one. Only 0 and 1 start an automatic sign-in.
    /// </summary>
    public int loginType;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        // SaveManager.Instance must have its data loaded and DevConsole.instance must be set
        // before this Start runs.
        loginType =SaveManager.Instance.data.loginType;
        DevConsole.instance.Print(loginType.ToString());

        // The configuration must be initialized before Activate, which makes PlayGamesPlatform the
        // backend behind Social.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        if (loginType == 0 || loginType == 1)
        {
            StartCoroutine(Login(3));
        }
    }
    void Update()
    {
    }
    public IEnumerator Login(float time)
    {
        yield return new WaitForSeconds(time);
        print("Logowanie!");
        // The result is only saved when loginType is still 0, so later attempts change nothing
        // stored.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                DevConsole.instance.Print("Zalogowany");
                if (loginType == 0)
                {
                    loginType = 1;
                    SaveManager.Instance.data.loginType = 1;
                    SaveManager.Instance.SaveGameData();
                }
            }
            else
            {
                DevConsole.instance.Print("Nie zalowogany");
                if (loginType == 0)
                {

                    loginType = 2;
                    SaveManager.Instance.data.loginType = 2;
                    SaveManager.Instance.SaveGameData();
                }
            }
        });
    }
    public void ShowAchievements()
    {
        Debug.Log("Wyświetl osiągnięcia");
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    // Only the field is updated here. Nothing is saved.
                    loginType = 1;
                    Social.ShowAchievementsUI();
                }
            });
        }
    }
    public void LoginButton()
    {
        if (!Social.localUser.authenticated)
        {
            StartCoroutine(Login(0.01f));
        }
        else
        {
            // When already signed in, the button signs out instead, and loginType is left
            // unchanged.
            PlayGamesPlatform.Instance.SignOut();
        }
    }

    public void CheckAchievements()
    {
        int allCompletedLvl = 0;
        foreach (var item in SaveManager.Instance.lvlGroup)
        {
            allCompletedLvl += item.countLevelDone;
        }

        foreach (var item in achievements)
        {
            // Group counts of 4 and 3 give 7, so achievements with number 5 or 7 are reported
            // complete and one with 10 is not. Each qualifying achievement is reported again on
            // every call.
            if (item.number <= allCompletedLvl)
            {
                Social.ReportProgress(item.ID, 100, (bool succes) => { });
            }
        }
    }
}
