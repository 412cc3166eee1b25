using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// FrameRate manager. The framerate is set to the MIN value
/// and it is changed to MAX as soon as an input event is detected.
/// The state is changed every X seconds.
/// </summary>
[Serializable]
public class FrameRateManager{

    #region Variables

    public enum FrameRateStates { MinFrameRate, MaxFrameRate }

    private Vector2 CurrentPointerPosition = Vector2.one;
    private FrameRateStates _currentFrameRateState;

    /// <summary>
    /// Limits come from DataValues; the state setter applies them through
    /// Application.targetFrameRate.
    /// </summary>
    private int MaxFrameRate = DataValues.MAX_FRAME_RATE;
    private int MinFrameRate = DataValues.MIN_FRAME_RATE;

    /// <summary>
    /// Click time of the last click already handled. A click counts only when its clickTime is
    /// newer, so one click is not re-handled every frame.
    /// </summary>
    private float lastClickTime = 0f;

    #endregion

    #region Get-Set
    public FrameRateStates CurrentFrameRateState
    {
        get
        {
            return _currentFrameRateState;
        }
        set
        {
            _currentFrameRateState = value;

            switch (_currentFrameRateState)
            {
                case FrameRateStates.MinFrameRate:
                    SetFrameRateValue(MinFrameRate);
                    break;
                case FrameRateStates.MaxFrameRate:
                    // Any request for max, even when already at max, restarts the countdown. So
                    // each input extends the max rate by another
                    // MAX_FRAME_RATE_RESET_TIME_SECONDS.
                    StopAndRestartFrameRateChange();
                    SetFrameRateValue(MaxFrameRate);
                    break;
                default:
                    throw new Exception("Wrong FrameRate state!");
            }
        }
    }

    IEnumerator DelayEnumerator;
    bool countdown;
    DateTime startingTime;
    /// <summary>
    /// Stop and restart frame rate change.
    /// This makes the frame rate stay still for the time set in the MAX_FRAME_RATE_RESET_TIME_SECONDS value
    /// </summary>
    private void StopAndRestartFrameRateChange()
    {
        startingTime = DateTime.Now;
        countdown = true;
    }

    /// <summary>
    /// Sets the application's target frame rate
    /// </summary>
    /// <param name="frameRateValue">Frame rate value.</param>
    private void SetFrameRateValue(int frameRateValue)
    {
        // Writes only on change, since Update can request the same rate every frame.
        if (Application.targetFrameRate != frameRateValue)
        {
            Application.targetFrameRate = frameRateValue;
        }
    }

    private void Log(string s)
    {
        Util.Log("FrameRateManager: " + s);
    }

    #endregion

    #region Updates

    /// <summary>
    /// Update the framerate depending on user input
    /// </summary>
    /// <param name="pointerData">The pointer position</param>
    public void Update(PointerEventData pointerData)
    {
        // The countdown runs before input is read. When it drops to min in the same call as an
        // input, the input raises the rate again.
        CalculateTimeRemaining();
        // With null pointer data, only the countdown is advanced.
        if (pointerData != null)
        {
            var pointer = pointerData;
            var moving = pointer.IsPointerMoving();
            var click = pointer.clickTime;
            var drag = pointer.dragging;

            if (click > lastClickTime)
            {
                lastClickTime = click;
                SetFramerateState(FrameRateStates.MaxFrameRate);
            }

            // Moving or dragging restarts the countdown on every call, so the rate stays at max
            // while the pointer is active.
            if (moving || drag)
                SetFramerateState(FrameRateStates.MaxFrameRate);
        }
    }

    /// <summary>
    /// Control the time remaining until the framerate resets
    /// </summary>
    public void CalculateTimeRemaining()
    {
        if (countdown)
        {
            TimeSpan delta = DateTime.Now - startingTime;
            // For example, with a reset time of 5, the rate drops on the first call more than 5
            // seconds after the last input.
            if ((float)delta.TotalSeconds > DataValues.MAX_FRAME_RATE_RESET_TIME_SECONDS)
            {
                SetFramerateState(FrameRateStates.MinFrameRate);
                startingTime = DateTime.Now;
                // After the drop the countdown stops, and the rate stays at min until something
                // requests max.
                countdown = false;
            }
        }
    }

    public void SetFrameRateToMax()
    {
        SetFramerateState(FrameRateStates.MaxFrameRate);
    }

    public void SetFrameRateToMin()
    {
        // Does not stop a running countdown; when it expires it sets min again.
        SetFramerateState(FrameRateStates.MinFrameRate);
    }

    #endregion

    private void SetFramerateState(FrameRateStates toFrameRateState)
    {
        CurrentFrameRateState = toFrameRateState;
    }
}
