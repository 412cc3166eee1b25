using System;
using UnityEngine;

/// <summary>
/// When the next rewarded video may be watched, kept in PlayerPrefs as a local date and time text.
/// </summary>
public static class RewardedVideoData
{
    private const string REFRESH_DATE_KEY = "RewardedVideoRefreshDate";

    public static string RefreshDate
    {
        get { return PlayerPrefs.GetString(REFRESH_DATE_KEY); }
        set
        {
            PlayerPrefs.SetString(REFRESH_DATE_KEY, value ?? string.Empty);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Counts down on DailyBonusTimer to the refresh date; nothing runs without a readable date.
    /// </summary>
    public static void StartCountDown()
    {
        DateTime refreshDate;
        if (!DateTime.TryParse(RefreshDate, out refreshDate))
        {
            Util.Log("RewardedVideoData: no refresh date to count down to");
            return;
        }
        DailyBonusTimer.StartCountdown((long)Math.Ceiling((refreshDate - DateTime.Now).TotalSeconds));
    }

    /// <summary>
    /// Forgets the refresh date, so a video is available again.
    /// </summary>
    public static void ResetRewardedVideoData()
    {
        RefreshDate = string.Empty;
    }
}
