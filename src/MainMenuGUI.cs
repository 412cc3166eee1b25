using System;
using RektTransform;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The Lobby scene's menu: the login screen until a session starts, then the lobby screen. It starts
/// the guest and plain logins, and MENU_TO_LOGIN brings the login screen back.
/// </summary>
public class MainMenuGUI : MonoBehaviour
{
    private const string LOGIN_ERROR_TYPE = "CLIENT_LOGIN_ERROR";

    private static MainMenuGUI _instance;

    public static MainMenuGUI Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<MainMenuGUI>();
            return _instance;
        }
    }

    /// <summary>
    /// Set while a fatal error locks the menu (LOCKDOWN, or the lock screen's Lock/UnLock); logins
    /// are refused meanwhile.
    /// </summary>
    public static bool IsLocked { get; set; }

    public LoginScreenUI LoginScreen;
    public LobbyScreenUI LobbyScreen;

    private FacebookWrapper _facebookManager;

    public FacebookWrapper FacebookManager
    {
        get
        {
            if (_facebookManager == null)
                _facebookManager = FindObjectOfType<FacebookWrapper>();
            return _facebookManager;
        }
    }

    #region Unity Methods

    private void Start()
    {
        EventManager.AddEventListener(EventManager.MENU_TO_LOGIN, OnMenuToLogin);
        EventManager.AddEventListener(EventManager.SESSION_START_DATA, OnSessionStart);
        EventManager.AddEventListener(EventManager.LOCKDOWN, OnLockDown);

        // Back from a game with a session the lobby shows; otherwise the program starts at login.
        if (LocalUserData.IsNotNull)
            ShowLobby();
        else
            ShowLogin();
    }

    /// <summary>
    /// The device's back key goes to the screen in front: the lock screen while it shows, else the
    /// login screen while it shows, else the lobby screen.
    /// </summary>
    private void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;
        if (LockScreenUI.Instance != null && LockScreenUI.Instance.Visible)
            LockScreenUI.Instance.HandleBack();
        else
            (LoginScreen.Container.gameObject.activeSelf ? (ScreenUI)LoginScreen : LobbyScreen).HandleBack();
    }

    private void OnDestroy()
    {
        EventManager.RemoveEventListener(EventManager.MENU_TO_LOGIN, OnMenuToLogin);
        EventManager.RemoveEventListener(EventManager.SESSION_START_DATA, OnSessionStart);
        EventManager.RemoveEventListener(EventManager.LOCKDOWN, OnLockDown);
    }

    #endregion

    #region Logins

    /// <summary>
    /// Plays as a guest: the web server's login (guest=1) gives the uid and token for the game
    /// server.
    /// </summary>
    public void LoginAsGuest()
    {
        if (IsLocked)
        {
            Log("LoginAsGuest refused: the menu is locked");
            return;
        }
        Log("LoginAsGuest...");
        Overlord.Instance.LoginFromFacebook = false;
        LocalEventDispatcher.DispatchEvent_GuestLogin();
        StartFakeLoading(ChangeUIStateToLoggin);
        StartCoroutine(Util.GoxServerLoginRequest(null, null, OnGuestLoginResponse));
    }

    /// <summary>
    /// Logs in with the account the device already has: the Facebook one when the SDK holds a
    /// signed-in session, a guest one otherwise.
    /// </summary>
    public void Login()
    {
        if (IsLocked)
        {
            Log("Login refused: the menu is locked");
            return;
        }
        if (FacebookManager != null && FacebookManager.isFBLogin)
            FacebookManager.FacebookConnect();
        else
            LoginAsGuest();
    }

    /// <summary>
    /// Reads the web server's guest login answer like the Facebook one: success hands the uid and
    /// token to Overlord.Login and the payments to the shop; an error shows and returns to login.
    /// </summary>
    private void OnGuestLoginResponse(string json)
    {
        Log("Guest login response...");
        // Kept whole like the Facebook answer, so a shop opened later reads its payments.
        DataValues.FB_LOGIN_RESPONSE_JSON = json;
        JSONNode answer = string.IsNullOrEmpty(json) ? null : JSON.Parse(json);
        string status = answer != null ? (string)answer["status"] : null;

        if (status == "success")
        {
            JSONArray users = answer["user"].AsArray;
            if (users != null && users.Count > 0)
            {
                Overlord.Instance.Login(users[0]["uid"].AsInt.ToString(), users[0]["token"]);
                LocalEventDispatcher.DispatchEvent(EventManager.PAYMENTS, answer);
                return;
            }
            LoginFailed("The login answer holds no user...");
        }
        else if (status == "error")
        {
            LoginFailed(answer["msg"]);
        }
        else
        {
            LoginFailed("Unknown error occured...");
        }
    }

    private void LoginFailed(string message)
    {
        LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EN", LOGIN_ERROR_TYPE, message));
        LocalEventDispatcher.DispatchEvent_MainMenuToLogin();
    }

    #endregion

    #region UI States

    /// <summary>
    /// Shows the loading overlay, then runs then; without an overlay then runs at once.
    /// </summary>
    public void StartFakeLoading(Action then)
    {
        LoadingScreen loadingScreen = Overlord.Instance != null ? Overlord.Instance.LoadingScreen : null;
        if (loadingScreen != null)
            loadingScreen.StartFakeLoading(then);
        else if (then != null)
            then();
    }

    /// <summary>
    /// The logging-in state: the login screen goes away while the loading overlay shows.
    /// </summary>
    public void ChangeUIStateToLoggin()
    {
        Log("ChangeUIStateToLoggin...");
        LoginScreen.ExitViewport();
    }

    public void QuitApp()
    {
        Log("QuitApp...");
        Application.Quit();
    }

    private void ShowLogin()
    {
        LobbyScreen.Hide();
        LoginScreen.EnterViewport();
    }

    private void ShowLobby()
    {
        LoginScreen.ExitViewport();
        LobbyScreen.EnterViewport();
    }

    private void StopLoading()
    {
        LoadingScreen loadingScreen = Overlord.Instance != null ? Overlord.Instance.LoadingScreen : null;
        if (loadingScreen != null)
            loadingScreen.StopFakeLoading();
    }

    private void OnMenuToLogin(object arg0)
    {
        Log("Back to the login screen...");
        StopLoading();
        ShowLogin();
    }

    private void OnSessionStart(object arg0)
    {
        Log("Session started, showing the lobby...");
        StopLoading();
        ShowLobby();
    }

    private void OnLockDown(object arg0)
    {
        IsLocked = arg0 is bool locked && locked;
    }

    #endregion

    private void Log(string text)
    {
        Util.Log("MainMenuGUI: " + text);
    }
}
