/*
 * Runs one global countdown through static state, with a Timer component's Update measuring
 * wall-clock time since StartTimer. Listeners subscribe to the static OnTimerStart, OnTimerUpdate
 * and OnTimerComplete actions. The update action fires only when the whole-second count changes. A
 * new start while running first completes the old countdown.
 */
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{
    public static bool _running;
    public static float AvailableTime = 0;
    public static Action OnTimerStart;
    public static Action<float> OnTimerUpdate;
    public static Action OnTimerComplete;

    private static float time = 0;
    private static int delta;

    private static DateTime startingTime;

    public static int Delta
    {
        get { return delta; }
        set
        {
            // Repeats and negatives are dropped, so listeners see each whole second once.
            if (delta != value && value >= 0)
            {
                delta = value;
                CallUpdate(delta);
            }
        }
    }

    public static bool Running
    {
        get { return _running; }
        set { _running = value; }
    }

    private void Start()
    {
    }

    public static void StartTimer(float _availableTime)
    {
        startingTime = DateTime.Now;
        Util.Log("Timer: StartTimer: " + _availableTime, Color.magenta);
        if (_availableTime > 0)
        {
            AvailableTime = _availableTime;
            time = _availableTime;
            if (time > 0)
            {
                // Listeners get the old countdown's complete before the new start.
                if (Running)
                {
                    CallComplete();
                }
                Running = true;
                CallStart();
            }
        }
        else
        {
            // A zero or negative duration completes at once and stops any running countdown.
            Running = false;
            CallComplete();
        }
    }

    private void Update()
    {
        if (Running)
        {
            // Example: 60 seconds with 12.4 elapsed gives floor(47.6) = 47.
            int remaining = Mathf.FloorToInt(AvailableTime - (float)(DateTime.Now - startingTime).TotalSeconds);
            Delta = remaining;

            if (remaining <= 0)
            {
                Running = false;
                // Fires a final update of 0 if the last one was higher, since negative values were
                // never sent.
                Delta = 0;

                CallComplete();
            }
        }
    }


    private static void CallComplete()
    {
        Util.Log("TIMER COMPLETE!");

        if (OnTimerComplete != null)
            OnTimerComplete();
    }

    private static void CallStart()
    {
        if (OnTimerStart != null)
            OnTimerStart();
    }

    private static void CallUpdate(float timeRemaining)
    {
        if (OnTimerUpdate != null)
            OnTimerUpdate(timeRemaining);
    }

    public static void StopTimer()
    {
        // Stops without raising OnTimerComplete.
        Running = false;
    }

    public static void SubtractLoadingTime(float loadingTime)
    {
        if (time > 0)
        {
            // Since Update measures from startingTime, this shortens the running countdown; e.g.
            // 60 minus 3 ends 3 seconds sooner.
            time -= loadingTime;
            AvailableTime = time;
        }
    }
}
