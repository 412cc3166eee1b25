/*
 * Shows one instruction banner at a time. A NOTIFY_MSG event carrying an InstructionObject slides
 * the Container down, waits half a second, swaps in the localized term and the background color,
 * then slides the Container back up. A sticky instruction holds the banner for five seconds.
 * Notices that arrive during the hold only overwrite NextInstruction and the pending change
 * coroutine, so only the latest one is shown afterwards. Separately, Timer.OnTimerUpdate drives
 * the timer bar's fill color, pulsing yellow and then red as time runs out, but only while the
 * current instruction enables color change.
 */
using System;
using System.Collections;
using DG.Tweening;
using I2.Loc;
using JetBrains.Annotations;
using RektTransform;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class InstructionsManager : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Seconds before AutoClose hides the Container; zero or less turns auto close off.
    /// </summary>
    public float AutoCloseDelay = 10f;    
    public ProgressBarTimer ProgressBarTimer;
    public RectTransform Container;
    public Image ContainerBGImage;
    public TextMeshProUGUI TextDisplay;
    public Localize LocalizeDisplay;
    private static InstructionsManager _instance;
    private IEnumerator autoCloseEnumerator;
    /// <summary>
    /// Built in OnNotice but only started in CallInstructionMessageChange; a later notice replaces
    /// it before it starts, so the earlier message is never shown.
    /// </summary>
    private IEnumerator instructionChangeEnumerator;
    private GlobalLocalizationParametters _localizationParamsManager;
    [NotNull]
    public RectTransform TimerProgressFillRT;
    [NotNull]
    public RectTransform TimerProgressGlowRT;
    private Image _timerProgressFillImage;
    private Image _timerProgressGlowImage;
    private bool _timerProgressColorChange;
    private bool _hasSticky;
    private InstructionObject _nextInstruction;
    private InstructionObject _currentInstruction;
    /// <summary>
    /// Non-null while a ResetSticky coroutine is pending, which keeps a second five-second hold
    /// from starting on top of it.
    /// </summary>
    private IEnumerator _stickResetEnumerator;
    string GreenMaxColorHex = "#35A300FF";
    string YellowMinColorHex = "#AFAF00FF";
    string YellowMaxColorHex = "#C8C800FF";
    string RedMinColorHex = "#AA0000FF";
    string RedMaxColorHex = "#DD0000FF";
    #endregion

    #region Getters & Setters
    public static InstructionsManager Instance
    {
        get
        {
            // Falls back to a scene search when nothing is cached or the cached object was
            // destroyed, since Unity's == treats a destroyed object as null.
            if(_instance == null)
            {
                _instance = FindObjectOfType<InstructionsManager>();
            }
            return _instance;
        }
        set { _instance = value; }
    }

    public GlobalLocalizationParametters LocalizationParamsManager
    {
        get
        {
            if (_localizationParamsManager == null)
            {
                _localizationParamsManager = GetComponent<GlobalLocalizationParametters>();
                // Only this lazy path registers the component with
                // LocalizationManager.ParamManagers; a value assigned through the setter is not
                // registered, and after a null assignment the next read registers again.
                LocalizationManager.ParamManagers.Add(_localizationParamsManager);
            }
            return _localizationParamsManager;
        }
        set { _localizationParamsManager = value; }
    }

    public Image TimerProgressFillImage
    {
        // A Unity object converts to false when null or destroyed, so the Image is fetched from
        // TimerProgressFillRT once and then reused.
        get { return _timerProgressFillImage ? _timerProgressFillImage :(_timerProgressFillImage = TimerProgressFillRT.GetComponent<Image>()); }
        set { _timerProgressFillImage = value; }
    }
    public Image TimerProgressGlowImage
    {
        get { return _timerProgressGlowImage ? _timerProgressGlowImage : (_timerProgressGlowImage = TimerProgressGlowRT.GetComponent<Image>()); }
        set { _timerProgressGlowImage = value; }
    }

    public InstructionObject NextInstruction
    {
        get { return _nextInstruction; }
        set
        {
            _nextInstruction = value;
            if(_nextInstruction != null)
            {
                Log("NextInstruction: " + NextInstruction.NotifMessage + " sticky: " + NextInstruction.Sticky); 
            }
            else
            {
                Log("NextInstruction: null"); 
            }
        }
    }

    public bool HasSticky
    {
        get { return _hasSticky; }
        set
        {
            _hasSticky = value;
            Log("HasSticky: " + _hasSticky); 
        }
    }

    public InstructionObject CurrentInstruction
    {
        get { return _currentInstruction; }
        set
        {
            _currentInstruction = value;
            if (_currentInstruction != null)
            {
                Log("CurrentInstruction: " + CurrentInstruction.NotifMessage + " sticky: " + CurrentInstruction.Sticky); 
            }
            else
            {
                Log("CurrentInstruction: null");
            }
        }
    }

    public bool TimerProgressColorChange
    {
        get { return _timerProgressColorChange; }
        set
        {
            _timerProgressColorChange = value;
            // Turning color change off stops any pulse loop and puts the fill back to green;
            // turning it on starts nothing by itself, as the next OnTimerUpdate does that.
            if (!_timerProgressColorChange)
            {
                TimerProgressFillImage.DOKill();
                ResetProgressTimerFillColor(GreenMaxColorHex);
            }
        }
    }

    #endregion

    private void Awake()
    {
        // Subscribes before any notice can arrive, then slides the banner below its resting place
        // with no callback so it starts hidden.
        EventManager.AddEventListener(EventManager.NOTIFY_MSG, OnNotice);
        AnimateOut(null, string.Empty);

        Timer.OnTimerUpdate += OnTimerUpdate;
    }

    void OnDestroy()
    {
        EventManager.RemoveEventListener(EventManager.NOTIFY_MSG, OnNotice);
        // The handler must be removed because the static event would otherwise keep calling into
        // this destroyed component.
        Timer.OnTimerUpdate -= OnTimerUpdate;
    }

    void OnTimerUpdate(float timeRemaining)
    {
        // When the current instruction disables color change, timer ticks leave the fill color
        // alone.
        if (!TimerProgressColorChange) return;
        // 4 < timeRemaining < 9 gives the yellow pulse; the else branch only sees timeRemaining <= 4
        // and gives red.
        // For example, 6 is yellow, 4.5 is yellow because the first branch is tested first, 3 is
        // red, and 9 or more changes nothing. Each call kills and restarts the tween.
        if (4f < timeRemaining && timeRemaining < 9f)
        {
            TimerProgressFillImage.DOKill();
            TimerProgressFillImage.DOColor(YellowMinColorHex.FromHex(), 0.5f).OnComplete(
                () => { StartColorLoop(YellowMinColorHex, YellowMaxColorHex); }
                );
        }
        else if (timeRemaining <= 5f) 
        {
            TimerProgressFillImage.DOKill();
            TimerProgressFillImage.DOColor(RedMinColorHex.FromHex(), 0.5f).OnComplete(
             () => { StartColorLoop(RedMinColorHex, RedMaxColorHex); }
             );
        }
    }

    void Start ()
    {
	}

    private void Log( object obj )
    {
            Util.Log("Instructions Manager " + obj);
    }

    private void OnNotice(object arg0)
    {
        if (arg0 != null)
        {
            Log("Notify ID: " + arg0);
            // The cast throws InvalidCastException for any payload that is not an
            // InstructionObject.
            NextInstruction = (InstructionObject)arg0;
            var updateTextCallback = new Action<string, InstructionType>(UpdateText);
            // The coroutine is only created here; once started it slides out, waits 0.5 s and then
            // calls UpdateText with the message and type.
            instructionChangeEnumerator = AnimateOut(updateTextCallback, NextInstruction.NotifMessage, NextInstruction.InstructionType, 0.5f);
            // While a sticky message holds the banner, the notice waits in NextInstruction until
            // ResetSticky runs.
            if (!HasSticky)
            {
                CallInstructionMessageChange();
            }
        }
        else
        {
          // A null payload is reported as an exception instead of being shown.
          Overlord.NotifyBugsnag(new Exception("InstructionManager OnNotice Exception: argument is null"));
        }
    }

    private void CallInstructionMessageChange()
    {
        CurrentInstruction = NextInstruction;
        // The queue is cleared before the change starts, so ResetSticky only shows something if a
        // newer notice arrives in the meantime.
        NextInstruction = null;
        HasSticky = CurrentInstruction.Sticky;
        // The color change flag of the new instruction applies at once, 0.5 s before its text
        // appears.
        TimerProgressColorChange = CurrentInstruction.ChangeColorEnabled;
        StartCoroutine(instructionChangeEnumerator);
        // A sticky instruction starts the five-second hold unless one is already running;
        // ResetSticky clears the field before calling back here, so a sticky follow-up gets a
        // fresh hold.
        if (HasSticky && _stickResetEnumerator == null)
        {
            CallResetSticky();
        }
    }

    private void CallResetSticky()
    {
        _stickResetEnumerator = ResetSticky();
        StartCoroutine(_stickResetEnumerator);
    }

    public void AnimateOut(Action<String> callback, string callbackArgument)
    {
        // Slides the Container down by its own height over 0.3 s and calls back with the argument
        // once the tween completes; with a null callback it only moves.
        Container.DOLocalMoveY(-Container.GetHeight(), 0.3f).OnComplete(() =>
        {
            if (callback != null)
            {
                callback(callbackArgument);
            }
        });
    }

    public IEnumerator AnimateOut(Action<String, InstructionType> updateTextCallback, string updateTextStringParam, InstructionType updateTextInstrTypeParam, float delay)
    {
        // The slide is not awaited; with the 0.5 s delay used by OnNotice, the 0.3 s tween has
        // finished before the text changes.
        Container.DOLocalMoveY(-Container.GetHeight(), 0.3f);
        yield return new WaitForSeconds(delay);
        if(updateTextCallback != null)
        {
            updateTextCallback(updateTextStringParam, updateTextInstrTypeParam);
        }
    }

    public void UpdateText(String term, InstructionType type)
    {
        // The background color is set first, then the term, the progress bar and the slide-in, so
        // the banner rises already showing the new message.
        HandleType(type);
        Log("Term set: " + term);
        LocalizeDisplay.SetTerm(term);
        ResetProgressBar();
        AnimateIn();
    }

    void ResetProgressBar()
    {
        ProgressBarTimer.CheckForResetPosibility();
    }

    private IEnumerator ResetSticky()
    {
        // After five seconds the hold ends and any notice queued during it is shown; if none came,
        // the banner keeps its current message.
        yield return new WaitForSeconds(5f);
        Log("Reset sticky...");
        HasSticky = false;
        _stickResetEnumerator = null;
        if (NextInstruction != null)
        {
            CallInstructionMessageChange();
        }
    }

    public enum InstructionType
    {
        GREEN,
        RED
    }

    private void HandleType(InstructionType type)
    {
        switch (type)
        {
            case InstructionType.GREEN:
                ContainerBGImage.color = "#006000E1".FromHex();
                break;
            case InstructionType.RED:
                ContainerBGImage.color = "#E35747AF".FromHex();
                break;
            default:
                // Any value other than GREEN or RED throws here.
                throw new ArgumentOutOfRangeException("type", type, null);
        }
        // Every type change also stops any timer pulse and resets the fill to green.
        ResetProgressTimerFillColor(GreenMaxColorHex);
    }

    void StartColorLoop(string hexMinColor, string hexMaxColor)
    {
        // Each cycle snaps to the low color, fades to the high one in 0.5 s and back in 0.5 s,
        // then recurses; one pulse lasts one second, and the loop runs until DOKill is called on
        // the fill image.
        ResetProgressTimerFillColor(hexMinColor);
        TimerProgressFillImage.DOColor(hexMaxColor.FromHex(), 0.5f).OnComplete(
            () => { TimerProgressFillImage.DOColor(hexMinColor.FromHex(), 0.5f).OnComplete(
                () => { StartColorLoop(hexMinColor, hexMaxColor);}
                );}
        );
    }

    private void ResetProgressTimerFillColor(string hexMinColor)
    {
        KillProgressTimerColorTween();
        ResetProgressTimerColor(hexMinColor);
    }

    private void ResetProgressTimerColor(string hexMinColor)
    {
        TimerProgressFillImage.color = hexMinColor.FromHex();
    }

    private void KillProgressTimerColorTween()
    {
        TimerProgressFillImage.DOKill();
    }

    public void AnimateIn()
    {
        Container.DOLocalMoveY(0, 0.3f).OnComplete(() =>
        {
            // CurrentInstruction is cleared only when the slide-in completes, 0.3 s after
            // UpdateText.
            CurrentInstruction = null;
        });
    }
    private void AutoClose()
    {
        // A delay of zero or less means the Container is never hidden automatically.
        if(AutoCloseDelay > 0)
        { 
            autoCloseEnumerator = Hide(AutoCloseDelay);
            StartCoroutine(autoCloseEnumerator);
        }
    }

    public void Show()
    {
        Container.gameObject.SetActive(true);
    }

    public void Hide()
    {
        Container.gameObject.SetActive(false);
    }

	/// <summary>
	/// Hides after the delay unless the coroutine is stopped first; calling Show in the meantime
	/// does not cancel it.
	/// </summary>
	public IEnumerator Hide ( float delay  )
	{
        yield return new WaitForSeconds(delay);
        Container.gameObject.SetActive(false);
	}

    public InstructionObject GetRedInstructions(String notifString)
    {
        return GetInstructions(InstructionType.RED, notifString);
    }

    public InstructionObject GetGreenInstructions(String notifString)
    {
        return GetInstructions(InstructionType.GREEN, notifString);
    }

    public InstructionObject GetInstructions(InstructionType type, String notifString)
    {
        // Only the type and message are set; Sticky and ChangeColorEnabled keep the defaults of
        // InstructionObject.
        return new InstructionObject()
        {
            InstructionType = type,
            NotifMessage = notifString
        };
    }

    public void TimerProgressReset()
    {
        // Fills the timer bar completely.
        ProgressBarTimer.TimerFiller.fillAmount = 1;
    }
}
