using com.renredex.goxlib.model.rummymeld;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily bonus button. A tap claims the bonus from the game server (REQ_DAILY_BONUS); the button
/// stays off until the server's next timer is shown by DailyBonusManager.
/// </summary>
[RequireComponent(typeof(Button))]
public class DailyBonusView : MonoBehaviour
{
    private Button _buttonComponent;
    private ScaleTweenOnClick _scaleTween;

    public Button ButtonComponent
    {
        get
        {
            if (_buttonComponent == null)
                _buttonComponent = GetComponent<Button>();
            return _buttonComponent;
        }
        set { _buttonComponent = value; }
    }

    public ScaleTweenOnClick ScaleTween
    {
        get
        {
            if (_scaleTween == null)
            {
                _scaleTween = GetComponent<ScaleTweenOnClick>();
                if (_scaleTween == null)
                    _scaleTween = gameObject.AddComponent<ScaleTweenOnClick>();
            }
            return _scaleTween;
        }
        set { _scaleTween = value; }
    }

    private void Awake()
    {
        ButtonComponent.onClick.AddListener(OnClaimClick);
    }

    private void OnClaimClick()
    {
        Util.Log("DailyBonusView: claiming the daily bonus...");
        if (Overlord.AudioData != null)
            LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
        // One claim per countdown: the button stays off and the bonus is no longer held.
        ButtonComponent.interactable = false;
        LocalUserData.HasDailyBonus = false;
        Overlord.Instance.SendExtensionRequest(CReqdataDailyBonus.COMMAND_NAME, new CReqdataDailyBonus().Pack());
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
