/*
 * Base view for a countdown display that starts hidden and hides itself when the static Timer
 * completes. OnUpdate shows the view if needed and writes the seconds, padded to two digits below
 * ten. The AnimateIn and AnimateOut defaults just log and run the callback at once, for subclasses
 * to override.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Debug = UnityEngine.Debug;

public class TimerView : MonoBehaviour
{
    public CountdownTimersManager.TimerStates TimerState;
    public TextMeshProUGUI SecondsDisplay;
    private RectTransform _rectTransform;
    private float timeMax = 0;
    private Color MaxTimeColor = Color.green;
    private Color MinTimeColor = Color.red;

    public bool _visible;

    public bool Visible
    {
        get { return _visible; }
        set { _visible = value; }
    }

    public RectTransform RectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                // Looked up once and cached.
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
        set { _rectTransform = value; }
    }

    public virtual void AnimateOut(System.Action onComplete)
    {
        Util.Log(name + " AnimateOut");

        if (onComplete != null)
            onComplete();
    }

    public virtual void AnimateIn(System.Action onComplete)
    {
        Util.Log(name + " AnimateIn");

        if (onComplete != null)
            onComplete();
    }

    public virtual void OnUpdate(float timeRemaining)
    {
        if (!Visible)
        {
            Show();
        }

        if (this)
        {
            if (timeRemaining >= 10)
            {
                SecondsDisplay.text = timeRemaining + string.Empty;
            }
            else
            {
                // Below ten a zero is prepended: 7 shows as 07.
                SecondsDisplay.text = "0" + timeRemaining + string.Empty;
            }
        }
    }

    protected virtual void Awake()
    {
        Hide();
        // Subscribed in Awake, so the view hears completion even while Hide has left it inactive.
        AddListeners();
    }

    private void AddListeners()
    {
        Timer.OnTimerComplete += OnComplete;
    }

    private void RemoveListeners()
    {
        if (Timer.OnTimerComplete != null)
            Timer.OnTimerComplete -= OnComplete;
    }

    public virtual void OnComplete()
    {
        Hide();
    }

    public virtual void OnStart()
    {
        // Records the countdown length at start.
        timeMax = Timer.AvailableTime;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        // Without this the static event would keep calling into a destroyed view.
        RemoveListeners();
    }

    public virtual void Hide()
    {
        // Skips a destroyed object, whose gameObject can no longer be used.
        if (this)
        {
            Visible = false;
            gameObject.SetActive(false);
        }
    }

    public virtual void Show()
    {
        if (this)
        {
            Visible = true;
            gameObject.SetActive(true);
        }
    }

    public void StartTimer()
    {
        Show();
    }
}
