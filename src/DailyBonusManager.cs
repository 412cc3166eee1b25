/*
 * Drives the daily bonus button. For a signed-in, non-guest user it shows the bonus value. While
 * the bonus is not yet available, it greys the images, hides ObjectsToHide, disables the button
 * and shows a countdown. Awake stores the title's original term and subscribes to
 * DailyBonusTimer's start, tick and complete events and to the server's CMessageDailyTimer
 * message. Start then picks the countdown or the ready state, each tick rewrites the countdown
 * text through TimeRemaining, and completion restores the ready look and title.
 */
using System;
using com.renredex.goxlib.messages.rummymeld;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusManager : MonoBehaviour
{
	public DailyBonusView DailyBonusView;

	public Image[] Images;

	public GameObject[] ObjectsToHide;

	public TextMeshProUGUI CountdownDisplay;

	public Localize TitleLocalizeDisplay;

	public TextMeshProUGUI ValueDisplay;

	private ScaleTweenOnClick _scaleTween;

	private int _timeRemaining;

	private bool _countdown;

	private long _bonusValue;

	private string localizeTitleTermString;

	public int TimeRemaining
	{
		get
		{
			return _timeRemaining;
		}
		set
		{
			_timeRemaining = value;
			// Negative values are stored but leave the text unchanged. Days are split off and
			// never shown: 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second, and only the
			// hour, minute and second parts reach the text.
			if (_timeRemaining >= 0)
			{
				float days = Mathf.Floor(_timeRemaining / 86400);
				float hours = Mathf.Floor((_timeRemaining - days * 86400f) / 3600f);
				float minutes = Mathf.Floor((_timeRemaining - days * 86400f - hours * 3600f) / 60f);
				float seconds = Mathf.Floor(_timeRemaining - days * 86400f - hours * 3600f - minutes * 60f);
				CountdownDisplay.text = Util.AddZeroIfSmallerThanTen(Mathf.FloorToInt(hours)) + ":" + Util.AddZeroIfSmallerThanTen(Mathf.FloorToInt(minutes)) + ":" + Util.AddZeroIfSmallerThanTen(Mathf.FloorToInt(seconds));
			}
		}
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void Awake()
	{
		Init();
		SetCallbacks();
	}

	private void Init()
	{
		CountdownDisplay.text = "00:00:00";
		// Read before any SetTerm call so StopCountdown can put the original title back once the
		// countdown term has replaced it.
		localizeTitleTermString = TitleLocalizeDisplay.Term;
		TitleLocalizeDisplay.PrimaryTermModifier = Localize.TermModification.ToUpperFirst;
	}

	public void SetCallbacks()
	{
		Log("SetCallbacks...");
		DailyBonusTimer.OnTimerStart += StartCountdown;
		DailyBonusTimer.OnTimerTick += CountdownUpdate;
		DailyBonusTimer.OnTimerComplete += StopCountdown;
		EventManager.AddEventListener(CMessageDailyTimer.COMMAND_NAME, OnDailyBonusTimerReceived);
	}

	private void OnDailyBonusTimerReceived(object arg0)
	{
		CMessageDailyTimer cMessageDailyTimer = (CMessageDailyTimer)arg0;
		Log("CMessageDailyTimerEvent: " + cMessageDailyTimer.timer);
		// The server timer is applied only for a valid user with no bonus ready. The chained
		// assignment updates the text and the stored remaining time, and the countdown then starts
		// from that value.
		if (CheckValidUser() && !LocalUserData.HasDailyBonus)
		{
			LocalUserData.DailyBonusTimeRemaining = (TimeRemaining = (int)cMessageDailyTimer.timer);
			DailyBonusTimer.StartCountdown(LocalUserData.DailyBonusTimeRemaining);
		}
	}

	public void CheckValidReward()
	{
		CheckHasRewardVideoToWatch();
	}

	private void CheckHasRewardVideoToWatch()
	{
		// A refresh date still in the future starts the countdown; a past, missing or unparsable
		// date resets the rewarded video data and shows the ready state.
		if (!string.IsNullOrEmpty(RewardedVideoData.RefreshDate) && DateTime.TryParse(RewardedVideoData.RefreshDate, out var result))
		{
			if (result > DateTime.Now)
			{
				RewardedVideoData.StartCountDown();
				StartCountdown();
			}
			else
			{
				RewardedVideoData.ResetRewardedVideoData();
				StopCountdown();
			}
		}
		else
		{
			RewardedVideoData.ResetRewardedVideoData();
			StopCountdown();
		}
	}

	private void CheckHasDailyBonusActive()
	{
		if (LocalUserData.HasDailyBonus)
		{
			StopCountdown();
		}
		else
		{
			StartCountdown();
		}
	}

	private void SetUnavailable()
	{
		Log("SetUnavailable... ");
		// Makes the same visual changes as StartCountdown, and also starts DailyBonusTimer from
		// the stored remaining time.
		DailyBonusTimer.StartCountdown(LocalUserData.DailyBonusTimeRemaining);
		DailyBonusView.ButtonComponent.interactable = false;
		Countdown = true;
		DeColorize();
		HideObjects();
		CountdownDisplay.gameObject.SetActive(value: true);
		TitleLocalizeDisplay.SetTerm(DataValues.STR_HEADER_DAILY_NEXT);
	}

	private void Start()
	{
		if (CheckValidUser())
		{
			CheckHasDailyBonusActive();
		}
	}

	public bool CheckValidUser()
	{
		// Hides the button and returns false when there is no user data or the user is a guest;
		// otherwise shows it, which also refreshes BonusValue.
		if (LocalUserData.IsNotNull)
		{
			if (LocalUserData.IsGuest)
			{
				Hide();
				return false;
			}
		}
		else
		{
			Hide();
			return false;
		}
		Show();
		return true;
	}

	private void CountdownUpdate(int secondsLeft)
	{
		TimeRemaining = secondsLeft;
	}

	public void OnDestroy()
	{
		RemoveCallbacks();
	}

	private void RemoveCallbacks()
	{
		if (this != null)
		{
			Debug.Log("Daily Bonus Button RemoveCallbacks...");
			EventManager.RemoveEventListener(CMessageDailyTimer.COMMAND_NAME, OnDailyBonusTimerReceived);
			if (DailyBonusTimer.OnTimerStart != null)
			{
				DailyBonusTimer.OnTimerStart -= StartCountdown;
			}
			if (DailyBonusTimer.OnTimerTick != null)
			{
				DailyBonusTimer.OnTimerTick -= CountdownUpdate;
			}
			if (DailyBonusTimer.OnTimerComplete != null)
			{
				DailyBonusTimer.OnTimerComplete -= StopCountdown;
			}
		}
	}

	public void Hide()
	{
		Log("Hide...");
		DailyBonusView.Hide();
	}

	public void Show()
	{
		Log("Show...");
		BonusValue = LocalUserData.DailyBonusValue;
		DailyBonusView.Show();
	}

	private void DeColorize()
	{
		for (int i = 0; i < Images.Length; i++)
		{
			Images[i].color = Color.grey;
		}
	}

	public void StartCountdown()
	{
		Log("StartCountdown... ");
		DailyBonusView.ButtonComponent.interactable = false;
		Countdown = true;
		DeColorize();
		HideObjects();
		CountdownDisplay.gameObject.SetActive(value: true);
		TitleLocalizeDisplay.SetTerm(DataValues.STR_HEADER_DAILY_NEXT);
	}

	public void StopCountdown()
	{
		Log("StopCountdown");
		DailyBonusView.ButtonComponent.interactable = true;
		Countdown = false;
		Colorize();
		ShowObjects();
		CountdownDisplay.gameObject.SetActive(value: false);
		TitleLocalizeDisplay.SetTerm(localizeTitleTermString);
	}

	private void Log(object obj)
	{
		Util.Log("DailyBonusManager: " + obj);
	}

	private void ShowObjects()
	{
		for (int i = 0; i < ObjectsToHide.Length; i++)
		{
			Util.ShowObject(ObjectsToHide[i]);
		}
	}

	private void HideObjects()
	{
		for (int i = 0; i < ObjectsToHide.Length; i++)
		{
			Util.HideObject(ObjectsToHide[i]);
		}
	}

	public bool Countdown
	{
		get
		{
			return _countdown;
		}
		set
		{
			_countdown = value;
			// The view's click scale tween stays off for as long as the countdown runs.
			DailyBonusView.ScaleTween.Interactable = !_countdown;
		}
	}

	public ScaleTweenOnClick ScaleTween
	{
		get
		{
			if (_scaleTween == null)
			{
				_scaleTween = GetComponent<ScaleTweenOnClick>();
			}
			return _scaleTween;
		}
		set
		{
			_scaleTween = value;
		}
	}

	public long BonusValue
	{
		get
		{
			return _bonusValue;
		}
		set
		{
			_bonusValue = value;
			// Concatenating with an empty string just writes the number as text.
			ValueDisplay.text = string.Concat(_bonusValue, string.Empty);
		}
	}

	private void Colorize()
	{
		for (int i = 0; i < Images.Length; i++)
		{
			Images[i].color = Color.white;
		}
	}
}
