using com.renredex.goxlib.model.rummymeld;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Stands the client up from the table: a tap tells the server the client leaves the room and goes
/// back to the lobby. The table moves it for guests and puts it back with ResetPosition.
/// </summary>
public class SitUpLeaveSceneButton : MonoBehaviour
{
    private const string LobbySceneName = "Lobby";

    private Button _buttonComponent;
    private RectTransform _rectTransform;
    private Vector2 _startingPosition;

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

    public RectTransform RectTransform
    {
        get
        {
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();
            return _rectTransform;
        }
        set { _rectTransform = value; }
    }

    private void Awake()
    {
        // The position from the scene is the one ResetPosition returns to.
        _startingPosition = RectTransform.anchoredPosition;
        ButtonComponent.onClick.AddListener(OnLeaveClick);
    }

    public void ResetPosition()
    {
        RectTransform.anchoredPosition = _startingPosition;
    }

    private void OnLeaveClick()
    {
        Util.Log("SitUpLeaveSceneButton: leaving the table");
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound(Overlord.AudioData.Tap_SoundKey);
        Overlord.Instance.SendExtensionRequest(CReqdataRoomExit.COMMAND_NAME, new CReqdataRoomExit().Pack());
        SceneManager.LoadScene(LobbySceneName);
    }
}
