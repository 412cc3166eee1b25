/*
 * Routes the static Timer's start and update events to the global or the personal timer view,
 * chosen by TimerState; in the NONE state they are ignored. Listeners are added in Awake and
 * removed in OnDestroy, and Start hides both views.
 */
using System;
using UnityEngine;

public class CountdownTimersManager : MonoBehaviour
{
	public enum TimerStates
	{
		GENERAL,
		PERSONAL,
		NONE
	}

	private static CountdownTimersManager _instance;

	public GlobalTimerView GlobalTimer;

	public PersonalTimerView PersonalTimer;

	private TimerView currentTimer;

	public TimerStates _timerState;

	public TimerStates TimerState
	{
		get
		{
			return _timerState;
		}
		set
		{
			// AnimateOut runs before the state changes, so it animates the timer of the old state,
			// with HideTimer passed as its completion callback.
			AnimateOut(HideTimer);
			_timerState = value;
			Util.Log("TimerState: " + _timerState);
		}
	}

	public void AnimateOut(Action onComplete = null)
	{
		CurrentTimer.AnimateOut(onComplete);
	}

	public void AnimateIn(Action onComplete = null)
	{
		CurrentTimer.AnimateIn(onComplete);
	}

	public static CountdownTimersManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType<CountdownTimersManager>();
			}
			return _instance;
		}
		set
		{
			_instance = value;
		}
	}

	public TimerView CurrentTimer
	{
		get
		{
			// For NONE the field keeps its last value, so this returns the last view chosen, or
			// null if none ever was.
			switch (TimerState)
			{
			case TimerStates.GENERAL:
				currentTimer = GlobalTimer;
				break;
			case TimerStates.PERSONAL:
				currentTimer = PersonalTimer;
				break;
			}
			return currentTimer;
		}
		set
		{
			currentTimer = value;
		}
	}

	private void Awake()
	{
		AddListeners();
	}

	private void Start()
	{
		HideAllTimers();
	}

	private void HideAllTimers()
	{
		GlobalTimer.Hide();
		PersonalTimer.Hide();
	}

	public void AddListeners()
	{
		Timer.OnTimerStart += OnTimerStart;
		Timer.OnTimerUpdate += OnTimerUpdate;
	}

	public void RemoveListeners()
	{
		if (Timer.OnTimerStart != null)
		{
			Timer.OnTimerStart -= OnTimerStart;
		}
		if (Timer.OnTimerUpdate != null)
		{
			Timer.OnTimerUpdate -= OnTimerUpdate;
		}
		// Removing the listeners also hides whichever timer the current state points to.
		HideTimer();
	}

	public void HideTimer()
	{
		switch (TimerState)
		{
		case TimerStates.GENERAL:
			GlobalTimer.Hide();
			break;
		case TimerStates.PERSONAL:
			PersonalTimer.Hide();
			break;
		}
	}

	public void ShowTimer()
	{
		switch (TimerState)
		{
		case TimerStates.GENERAL:
			GlobalTimer.Show();
			break;
		case TimerStates.PERSONAL:
			PersonalTimer.Show();
			break;
		}
	}

	private void Update()
	{
	}

	private void OnTimerUpdate(float timeRemaining)
	{
		switch (TimerState)
		{
		case TimerStates.GENERAL:
			GlobalTimer.OnUpdate(timeRemaining);
			break;
		case TimerStates.PERSONAL:
			PersonalTimer.OnUpdate(timeRemaining);
			break;
		case TimerStates.NONE:
			break;
		}
	}

	private void OnTimerStart()
	{
		switch (TimerState)
		{
		case TimerStates.GENERAL:
			GlobalTimer.OnStart();
			break;
		case TimerStates.PERSONAL:
			PersonalTimer.OnStart();
			break;
		case TimerStates.NONE:
			break;
		}
	}

	private void OnDestroy()
	{
		if (this != null)
		{
			RemoveListeners();
		}
	}

	public void StopTimer()
	{
		Timer.StopTimer();
	}
}
