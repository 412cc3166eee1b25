/*
 * Drives a fill image from the static Timer, subscribing to its events in Awake and unsubscribing
 * in OnDestroy. Each update tweens the fill toward the share of time left. A timer start instead
 * raises ShouldResetTimer, which blocks updates until CheckForResetPosibility refills the bar to
 * full.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class ProgressBarTimer : MonoBehaviour
{
    public Image TimerFiller;
    private bool _shouldResetTimer;

    public float FillAmmount
    {
        get { return TimerFiller.fillAmount; }
        set { TimerFiller.fillAmount = value; }
    }

    public bool ShouldResetTimer
    {
        get { return _shouldResetTimer; }
        set
        {
            _shouldResetTimer = value;
            Log("ShouldResetTimer: " + _shouldResetTimer);
        }
    }

    private float currentPercent = 0;
    private Tween progressTween = null;

    private void OnEnable()
    {
    }

    private void Awake()
    {
        AddListeners();
    }

    private void Start()
    {
        // Starts full, before any timer event arrives.
        ResetProgress();
    }

    private void AddListeners()
    {
        Timer.OnTimerStart += OnTimerStart;
        Timer.OnTimerUpdate += OnTimerUpdate;
        Timer.OnTimerComplete += OnTimerComplete;
    }

    private void OnTimerComplete()
    {
        Log("Complete!");
    }

    private void OnTimerStart()
    {
        Log("Start!");
        // Updates are ignored until a call to CheckForResetPosibility clears this flag.
        ShouldResetTimer = true;
    }

    private void Log(string str)
    {
        Util.Log("ProgressTimer " + str);
    }

    public void CheckForResetPosibility()
    {
        // Does nothing without a fill image, leaving the flag set.
        if (TimerFiller != null)
        {
            if (ShouldResetTimer)
            {
                ShouldResetTimer = false;
                ResetProgress();
            }
        }
    }

    private float _fillAmmount = 0;

    private void ResetProgress()
    {
        Log("Resetprogress");
        progressTween.Kill(false);
        // A full bar stands for all of the time remaining.
        FillAmmount = 1;
        currentPercent = 100;
    }

    private void OnTimerUpdate(float obj)
    {
        UpdateProgress();
    }

    private void Update()
    {
    }

    private void UpdateProgress()
    {
        if (TimerFiller != null)
        {
            if (!ShouldResetTimer)
            {
                // Delta is whole seconds left; e.g. 30 of 60 gives 50, and the fill is tweened to
                // 0.5 over one second.
                currentPercent = Timer.Delta * 100 / Timer.AvailableTime;
                progressTween = DOTween.To(() => FillAmmount, (fillAmount) => { FillAmmount = fillAmount; },
                    currentPercent / 100, 1).SetEase(Ease.InOutExpo);
            }
        }
    }

    private void OnDestroy()
    {
        Timer.OnTimerStart -= OnTimerStart;
        Timer.OnTimerUpdate -= OnTimerUpdate;
        Timer.OnTimerComplete -= OnTimerComplete;
    }

    private void SetFillAmount(float fillAmount)
    {
        FillAmmount = fillAmount;
    }
}
