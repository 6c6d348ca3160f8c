// Stand-ins for Google Play Games, Unity's Social API (UnityEngine.SocialPlatforms) and the ad
// service (UnityEngine.Advertisements). A local player signs in at once unless a test sets
// refuseSignIn; achievements reported at 100 are unlocked and logged by ShowAchievementsUI; an ad
// is always ready and reported watched to the end.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;
        /// <summary>
        /// The callback runs before Show returns and nothing is shown, whereas Unity's ad service
        /// reports the result only after the ad closes.
        /// </summary>
        public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(ShowResult.Finished);
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient { }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        /// <summary>Set only by a test's own call: sign-in is refused.</summary>
        public static bool refuseSignIn;
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        HashSet<string> unlocked = new HashSet<string>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();
        public static void Activate() => Social.Active = Instance;

        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;
        /// <summary>
        /// Calls back before Authenticate returns, whereas Play Games finishes sign-in later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = !refuseSignIn;
            callback(authenticated);
        }
        public void SignOut() => authenticated = false;
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100) unlocked.Add(achievementID);
            callback(true);
        }
        public void ShowAchievementsUI()
        {
            foreach (var id in unlocked) Debug.Log("Achievement unlocked: " + id);
        }
    }
}
