using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One countdown in whole seconds, shared by the daily bonus button and the rewarded video: it
/// reports the start, every change of the seconds left (down to 0) and the end. It runs on game time
/// (Time.time) through Util.GlobalStartCoroutine, so it lasts across scenes.
/// </summary>
public static class DailyBonusTimer
{
    public static Action OnTimerStart;
    public static Action<int> OnTimerTick;
    public static Action OnTimerComplete;

    // A new countdown ends the one running: each run keeps going only while it is the latest.
    private static int _run;

    /// <summary>
    /// Starts counting down from seconds, replacing a running countdown; 0 or less completes at once.
    /// </summary>
    public static void StartCountdown(long seconds)
    {
        int run = ++_run;
        Util.Log("DailyBonusTimer: countdown of " + seconds + " s");
        if (seconds <= 0)
        {
            CallComplete();
            return;
        }
        if (OnTimerStart != null)
            OnTimerStart();
        Util.GlobalStartCoroutine(Countdown(run, Time.time + seconds));
    }

    private static IEnumerator Countdown(int run, float endTime)
    {
        int lastReported = -1;
        while (run == _run)
        {
            int left = Math.Max(0, (int)Math.Ceiling(endTime - Time.time));
            if (left != lastReported)
            {
                lastReported = left;
                if (OnTimerTick != null)
                    OnTimerTick(left);
            }
            if (left == 0)
            {
                CallComplete();
                yield break;
            }
            yield return null;
        }
    }

    private static void CallComplete()
    {
        Util.Log("DailyBonusTimer: complete");
        // The countdown's end makes the bonus ready to claim, also while no bonus button is loaded.
        LocalUserData.HasDailyBonus = true;
        if (OnTimerComplete != null)
            OnTimerComplete();
    }
}
