using UnityEngine;
using UnityEngine.Advertisements;

public static class AdsUtility
{
    public static bool InternetConnect()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only an ad watched to the end gives a hint; a skipped or failed one gives nothing.
    /// </summary>
    private static void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            SaveManager.Instance.data.AmountHints++;
            SaveManager.Instance.SaveGameData();
            Object.Instantiate(Game.Instance.rewardScreenPref);
        }
    }
}
