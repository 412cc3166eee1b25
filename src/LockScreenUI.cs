/*
 * Runs a single persistent overlay screen that reports errors, disconnects and a quit prompt. A
 * server code set through ErrorType becomes a localized message, toggles the update and
 * IP-recovery buttons, and opens the screen with the fatal icon. A behaviour code set through
 * ErrorBehavior picks the icon, raises or lifts the lockdown event, and decides whether the close
 * button shows. Every message reaches the label through MessageText, and the chosen sprite reaches
 * the icon only when Show runs.
 */
using I2.Loc;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using RektTransform;


/// <summary>
/// Holds references to a lock screen layout's message label, icon, Facebook login button and close
/// button.
/// </summary>
public class LockScreenContainer : MonoBehaviour {
    public TextMeshProUGUI DisplayMessage;
    public Image ErrorIconImage;
    public Button FacebookLoginButton;
    public Button CloseButton;
}

public class LockScreenUI : ScreenUI {

    public enum ErrorBehaviors { UNLOCK, FATAL, NORMAL }

    ErrorBehaviors _currentBehavior;
    public ErrorBehaviors CurrentBehavior {
        get { return _currentBehavior; }
        set {
            _currentBehavior = value;
            // Only FATAL hides the close button, and HandleBack also ignores back presses in that
            // state, so neither the close button nor back can dismiss a fatal screen.
            switch (_currentBehavior) {
                case ErrorBehaviors.UNLOCK:
                    CloseButton.gameObject.SetActive(true);
                    break;
                case ErrorBehaviors.FATAL:
                    CloseButton.gameObject.SetActive(false);
                    break;
                case ErrorBehaviors.NORMAL:
                    CloseButton.gameObject.SetActive(true);
                    break;
            }
        }
    }

    public TextMeshProUGUI DisplayMessage;
    public Image ErrorIconImage;
    public Button CloseButton;
    public GameObject LockScreenContainerPrefab;
    public Button UpdateAppButton;
    public Button RecoverIPButton;

    Sprite _currentSprite;
    string _errorType;

    public string ErrorType {
        get { return _errorType; }
        set {
            _errorType = value;

            Util.Log("---------- ERROR Type: " + _errorType);
            UpdateAppButton.gameObject.SetActive("E013" == _errorType);

            RecoverIPButton.gameObject.SetActive(DataValues.GOX_SERVER_ERR_IP_CONFIG == _errorType);
            // The localization key is the code with a "STR_" prefix, so "E013" becomes "STR_E013".
            // The message is shown through OnError, which also sets the fatal sprite.
            SetErrorMessage("STR_" + _errorType);
        }
    }

    void SetErrorMessage(string errorType) {
        OnError(ScriptLocalization.Get(errorType));
    }



    string _errorBehavior;
    public string ErrorBehavior {
        get { return _errorBehavior; }
        set {
            _errorBehavior = value;

            Util.Log("ERROR Behavior: " + _errorBehavior);
            // Codes other than "UN", "EF" and "EN" are only logged. "UN" keeps the current sprite,
            // and "EN" changes the sprite without dispatching a lockdown event.
            switch (_errorBehavior) {
                case "UN":
                    LocalEventDispatcher.DispatchEvent_LockDown(false);
                    CurrentBehavior = ErrorBehaviors.UNLOCK;
                    break;
                case "EF":
                    CurrentSprite = GetSprieErrorFatal();
                    LocalEventDispatcher.DispatchEvent_LockDown(true);
                    CurrentBehavior = ErrorBehaviors.FATAL;
                    break;
                case "EN":
                    CurrentSprite = GetSprieErrorNormal();
                    CurrentBehavior = ErrorBehaviors.NORMAL;
                    break;
            }
        }
    }

    Sprite GetSprieErrorFatal() {
        return Overlord.SpriteData.ErrorFatalSprite;
    }

    Sprite GetSprieErrorNormal() {
        return Overlord.SpriteData.ErrorNormalSprite;
    }

    static LockScreenUI _instance;

    public static LockScreenUI Instance {
        get {
            // Found in the scene on first use and cached; it stays null if no LockScreenUI exists.
            if (_instance == null) {
                _instance = FindObjectOfType<LockScreenUI>();
            }
            return _instance;
        }
        set { _instance = value; }
    }
    public Sprite CurrentSprite { get { return _currentSprite; } set { _currentSprite = value; } }

    Canvas _canvas;

    public Canvas Canvas { get { if (_canvas == null) { _canvas = GetComponent<Canvas>(); }; return _canvas; } set { _canvas = value; } }

    protected override void Awake() {

        // A Canvas in overlay mode is added when this object has none.
        if (Canvas == null) {
            Canvas = gameObject.AddComponent<Canvas>();
            Canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }

        Canvas.sortingOrder = 11;

        // Only the object the Instance property resolves to survives scene loads and listens for
        // logout. Any other copy destroys its game object.
        if (Instance == this) {
            DontDestroyOnLoad(this);
            EventManager.AddEventListener(EventManager.USER_LOGOUT, OnUserLogout);
        } else {
            Destroy(gameObject);
        }

        // The container prefab is created once under the canvas and made its first child, so later
        // siblings draw above it.
        if (Container == null) {

            GameObject _container = Instantiate(LockScreenContainerPrefab);
            _container.transform.SetParent(Canvas.transform);

            (_container.transform as RectTransform).SetAsFirstSibling();

            Container = (_container.transform as RectTransform);
        }
        CloseButton.onClick.AddListener(OnCloseButton);
        UpdateAppButton.onClick.AddListener(OnUpdateButtonClick);
        RecoverIPButton.onClick.AddListener(OnRecoverIPClick);

        // Applies the ErrorType setter's button rule to the _errorType value held at Awake.
        UpdateAppButton.gameObject.SetActive("E013" == _errorType);
        RecoverIPButton.gameObject.SetActive(DataValues.GOX_SERVER_ERR_IP_CONFIG == _errorType);

        EventManager.AddEventListener(EventManager.GUEST_ACCESS, OnGuestAccess);
    }

    void OnRecoverIPClick() {
        // Hides the screen before asking Overlord for the server IP.
        Hide();
        Overlord.Instance.GetServerIP();
    }

    void OnUpdateButtonClick() {
        Util.Log("Application version: " + Application.identifier);
        // The store link is the market base address plus this app's bundle identifier.
        Application.OpenURL(DataValues.MARKET_GOOGLE_URL + Application.identifier);
    }
    void OnQuitNoButton() {
        OnCloseButton();
    }

    void OnQuitYesButton() {
        MainMenuGUI.Instance.QuitApp();
    }

    void OnUserLogout(object arg0) {

        // The event argument must be a boxed LogoutType, because any other type throws on this
        // cast. Values other than the two handled cases are ignored.
        Overlord.LogoutType type = (Overlord.LogoutType) arg0;
        switch (type) {
            case Overlord.LogoutType.INACTIVITY:
                Util.Log("You have Been Disconnected due to Innactivity....");
                DisconnectedInactivity();
                break;
            case Overlord.LogoutType.ON_DEMAND:
                Util.Log("On Quit");
                OnQuit();
                break;
        }
    }

    public void DisconnectedInactivity() {

        CurrentSprite = GetSprieErrorNormal();
        MessageText = "You have been Disconnected due to Innactivity...";
        EnterViewport();
    }

    public void OnQuit() {
        CurrentSprite = GetSprieErrorNormal();
        // Sets the sprite and prompt text without opening the screen.
        MessageText = "Are you sure you want to quit the game?";
    }

    string _messageText;

    public string MessageText {
        get { return _messageText; }
        set {
            _messageText = value;
            // Writes the label text and logs it.
            DisplayMessage.text = _messageText;
            Log("MessageText: " + _messageText);
        }
    }

    public bool Visible {
        get { return _visible; }
        set {
            // Mirrors the public _visible field. EnterViewport and ExitViewport set it after
            // calling the base transition.
            _visible = value;
            Log(_visible);
        }
    }

    string _extraText;

    public string ExtraText {
        get { return _extraText; }
        set {
            _extraText = value;
            // Replaces the displayed message rather than appending to it.
            MessageText = _extraText;
        }
    }

    void Log(object messageText) {
        Util.Log("Lock Screen: " + messageText);
    }

    void OnCloseButton() {
        ExitViewport();
    }

    void Start() {
    }

    public override void HandleBack() {

        // Back presses are ignored while the behaviour is FATAL; otherwise OnBackPressed runs if
        // it is assigned.
        if (CurrentBehavior == ErrorBehaviors.FATAL) {
            return;
        }

        if (OnBackPressed != null) {
            OnBackPressed();
        }
    }

    System.Action OnBackPressed;

    void OnGuestAccess(object arg0) {
    }


    public bool _visible;
    void Update() {

    }

    public override void EnterViewport(System.Action completeAction = null) {
        base.EnterViewport(completeAction);
        Visible = true;
    }


    public override void ExitViewport(System.Action completeAction = null) {
        base.ExitViewport(completeAction);
        Visible = false;
    }

    /// <summary>
    /// Lock and UnLock only flip the static MainMenuGUI.IsLocked flag.
    /// </summary>
    void Lock() {
        MainMenuGUI.IsLocked = true;
    }

    public void UnLock() {
        MainMenuGUI.IsLocked = false;
    }

    public override void Show() {
        base.Show();
        // The icon image is refreshed only here, so a CurrentSprite change made while the screen
        // is open shows at the next Show.
        SetErrorIconSprite();
    }

    void SetErrorIconSprite() {
        ErrorIconImage.sprite = CurrentSprite;
    }

    public override void Hide() {
        base.Hide();
    }

    public void ServerShutDown() {
        CurrentSprite = GetSprieErrorNormal();
        MessageText = "Server has shut down, come back in few minutes!";
        EnterViewport();
    }

    public void ServerDisconnect() {
        CurrentSprite = GetSprieErrorNormal();
        MessageText = "You Have been disconnected from the server!";
        EnterViewport();
    }

    public void FacebookError(string errorString) {
        // Facebook errors are shown with the fatal icon, the same way as server error codes.
        OnError(errorString);
    }

    void OnError(string errorString) {
        // Shared by ErrorType and FacebookError. It always uses the fatal sprite and opens the
        // screen.
        CurrentSprite = GetSprieErrorFatal();
        MessageText = errorString;
        EnterViewport();
    }
}
