using System;
using System.Collections;
using System.Collections.Generic;
using com.renredex.goxlib.messages;
using com.renredex.goxlib.messages.rummymeld;
using com.renredex.goxlib.model;
using com.renredex.goxlib.model.rummymeld;
using SimpleJSON;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// The program's root, kept across scenes. It loads the data assets, starts audio, Facebook and the
/// frame-rate manager, holds the game server connection and hands the server's messages on to
/// LocalUserData and the event system.
/// </summary>
public class Overlord : MonoBehaviour
{
    public enum RummyMeldScene { LOBBY_SCENE, GAME_SCENE }

    public enum LogoutType { INACTIVITY, ON_DEMAND, FACEBOOK }

    private const string GAME_SCENE_NAME = "Game";
    private const string ZONE_NAME = "RummyMeld";
    private const string ACCESS_FACEBOOK = "facebook";
    private const string ACCESS_GUEST = "guest";
    private const string LOGIN_ERROR_TYPE = "CLIENT_LOGIN_ERROR";
    private const string MAIN_GAME_CANVAS_NAME = "MainGameCanvas";
    private const string MUSIC_TOGGLE_KEY = "MusicToggle";
    private const string SOUNDS_TOGGLE_KEY = "SoundsToggle";
    private const string BUGSNAG_API_KEY = "rummy-meld-client";

    #region Static data

    public static AudioData AudioData { get; set; }
    public static SpriteData SpriteData { get; set; }
    public static PrefabData PrefabData { get; set; }

    /// <summary>
    /// Downloaded and cached images by cache key (see AssetLoader and Util.RequestLocalFile).
    /// </summary>
    public static Dictionary<string, Sprite> AssetDictionary { get; set; } = new Dictionary<string, Sprite>();

    public static List<CreditItemModel> GoxPaymentsInfoArray { get; set; }
    public static List<CreditItemModel> ChipsPaymentsInfoArray { get; set; }

    /// <summary>
    /// App-link tags from the login answer's ads data and the action each one stands for.
    /// </summary>
    public static Dictionary<string, SchemeTag.TagActions> AppLinkTagsActionsDictionary { get; set; } = new Dictionary<string, SchemeTag.TagActions>();

    /// <summary>
    /// The player's music and sound choices, kept in PlayerPrefs; both are on until turned off.
    /// </summary>
    public static bool MusicToggle
    {
        get { return PlayerPrefs.GetInt(MUSIC_TOGGLE_KEY, 1) == 1; }
        set { PlayerPrefs.SetInt(MUSIC_TOGGLE_KEY, value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public static bool SoundsToggle
    {
        get { return PlayerPrefs.GetInt(SOUNDS_TOGGLE_KEY, 1) == 1; }
        set { PlayerPrefs.SetInt(SOUNDS_TOGGLE_KEY, value ? 1 : 0); PlayerPrefs.Save(); }
    }

    private static Bugsnag.Client _bugsnagClient;

    #endregion

    #region Instance data

    private static Overlord _instance;

    public static Overlord Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<Overlord>();
            return _instance;
        }
    }

    public MatchData MatchData { get; set; }

    public FrameRateManager FrameRateManager { get; private set; }

    /// <summary>
    /// True from the start of a Facebook sign-in until the login answer has been handed to Login.
    /// </summary>
    public bool LoginFromFacebook { get; set; }

    private Canvas _mainGameCanvas;

    /// <summary>
    /// The Game scene's canvas: the object named MainGameCanvas, or else the first canvas found.
    /// </summary>
    public Canvas MainGameCanvas
    {
        get
        {
            if (_mainGameCanvas == null)
            {
                GameObject named = GameObject.Find(MAIN_GAME_CANVAS_NAME);
                if (named != null)
                    _mainGameCanvas = named.GetComponent<Canvas>();
                if (_mainGameCanvas == null)
                    _mainGameCanvas = FindObjectOfType<Canvas>();
            }
            return _mainGameCanvas;
        }
        set { _mainGameCanvas = value; }
    }

    private LoadingScreen _loadingScreen;

    public LoadingScreen LoadingScreen
    {
        get
        {
            if (_loadingScreen == null)
                _loadingScreen = FindObjectOfType<LoadingScreen>();
            return _loadingScreen;
        }
        set { _loadingScreen = value; }
    }

    private CustomStandaloneInputModule _inputModule;

    private CustomStandaloneInputModule InputModule
    {
        get
        {
            if (_inputModule == null)
                _inputModule = FindObjectOfType<CustomStandaloneInputModule>();
            return _inputModule;
        }
    }

    private AudioManager _audioManager;
    private FacebookWrapper _facebookWrapper;

    private SmartFox _smartFox;
    private string _loginUser;
    private string _loginToken;
    private string _loginAccess;

    // The game server address from the web server; until it answers, the settings' address is used.
    private string _gameServerHost;
    private int _gameServerPort;
    private bool _serverAddressFailed;

    #endregion

    #region Unity Methods

    private void Awake()
    {
        // The first Overlord lives on; the one in a reloaded Lobby scene removes itself.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);

        LoadDataAssets();

        // The event system comes first, since the other helpers register listeners with it.
        FindOrAdd<EventManager>();
        _audioManager = FindOrAdd<AudioManager>();
        _facebookWrapper = FindOrAdd<FacebookWrapper>();
        FindOrAdd<ErrorManager>();

        MatchData = new MatchData();

        // The program starts at the max frame rate and drops to the min one after the reset time
        // without input.
        FrameRateManager = new FrameRateManager();
        FrameRateManager.SetFrameRateToMax();
    }

    private void Start()
    {
        if (_instance != this)
            return;

        EventManager.AddEventListener(EventManager.USER_LOGOUT, OnUserLogout);

        // AudioManager.Init fills static tables that must start empty, so a new program start (a
        // new Overlord) begins from fresh ones.
        AudioManager.AudioEffectsAssets = null;
        AudioManager.AudioSoundtracksAssets = null;
        AudioManager.EnableAudio(true);
        _audioManager.Init();

        _facebookWrapper.Init();

        GetServerIP();

        // The first scene is already loaded when Init subscribes to scene loads, so its soundtrack
        // is asked for here.
        LocalEventDispatcher.DispatchEvent_PlayLoopSound();
    }

    private void Update()
    {
        if (_smartFox != null)
            _smartFox.ProcessEvents();

        FrameRateManager.Update(GetPointerData());
    }

    private void OnDestroy()
    {
        if (_instance != this)
            return;
        EventManager.RemoveEventListener(EventManager.USER_LOGOUT, OnUserLogout);
        CloseConnection();
    }

    #endregion

    #region Setup

    private void LoadDataAssets()
    {
        AudioData = Resources.Load<AudioData>(DataValues.RESOURCES_ASSETS_PATH + AudioData.ASSET_NAME);
        if (AudioData != null)
            AudioData.DataLoaded();
        SpriteData = Resources.Load<SpriteData>(DataValues.RESOURCES_ASSETS_PATH + SpriteData.ASSET_NAME);
        PrefabData = Resources.Load<PrefabData>(DataValues.RESOURCES_ASSETS_PATH + PrefabData.ASSET_NAME);
        Log("Data assets loaded: audio " + (AudioData != null) + ", sprites " + (SpriteData != null) + ", prefabs " + (PrefabData != null));
    }

    /// <summary>
    /// The scene's component of type T, or a new one on this object when the scene has none.
    /// </summary>
    private T FindOrAdd<T>() where T : Component
    {
        T found = FindObjectOfType<T>();
        if (found == null)
            found = gameObject.AddComponent<T>();
        return found;
    }

    /// <summary>
    /// The first touch when the screen is touched, otherwise the mouse pointer; null when there is
    /// no input module or no pointer yet.
    /// </summary>
    private PointerEventData GetPointerData()
    {
        if (InputModule == null)
            return null;
        if (Input.touchCount > 0)
            return InputModule.GetTouchPointerData(Input.GetTouch(0));
        return InputModule.GetPointerData();
    }

    #endregion

    #region Static helpers

    /// <summary>
    /// Reports a handled problem to Bugsnag (endpoint from HostSettings.BugsnagEndpoint) and logs it.
    /// A failing report never stops the game.
    /// </summary>
    public static void NotifyBugsnag(Exception exception)
    {
        Util.LogError("Bugsnag report: " + exception.Message);
        try
        {
            if (_bugsnagClient == null)
            {
                Bugsnag.Configuration configuration = new Bugsnag.Configuration(BUGSNAG_API_KEY);
                configuration.Endpoint = new Uri(HostSettings.BugsnagEndpoint);
                configuration.AppVersion = CurrentBundleVersion.bundleVersionCode;
                configuration.AutoNotify = false;
                configuration.AutoCaptureSessions = false;
                _bugsnagClient = new Bugsnag.Client(configuration);
            }
            _bugsnagClient.Notify(exception, Bugsnag.Severity.Error);
        }
        catch (Exception e)
        {
            Util.LogError("Bugsnag report failed: " + e.Message);
        }
    }

    /// <summary>
    /// An error for the ERROR_EVENT: behavior ("EN" normal, "EF" fatal, "UN" unlock), the error type
    /// (its STR_ term gives the message) and a text that replaces that message.
    /// </summary>
    public static QMessageError CreateError(string behavior, string type, string extraText)
    {
        return new QMessageError { behavior = behavior, type = type, extraText = extraText };
    }

    /// <summary>
    /// GAME_SCENE while the Game scene is active; the Lobby (and any other scene) is LOBBY_SCENE.
    /// </summary>
    public static RummyMeldScene GetActiveScene()
    {
        return SceneManager.GetActiveScene().name == GAME_SCENE_NAME ? RummyMeldScene.GAME_SCENE : RummyMeldScene.LOBBY_SCENE;
    }

    #endregion

    #region Web server

    /// <summary>
    /// Asks the web server for the game server address. A failure raises the
    /// GOX_SERVER_ERR_IP_CONFIG error, whose lock screen offers to ask again.
    /// </summary>
    public void GetServerIP()
    {
        StartCoroutine(ServerIPRequest());
    }

    private IEnumerator ServerIPRequest()
    {
        Log("Asking the web server for the game server address...");
        using (UnityWebRequest request = UnityWebRequest.Get(DataValues.SERVER_IP_URL))
        {
            request.SendWebRequest();
            while (!request.isDone)
                yield return null;

            string host = null;
            int port = 0;
            string problem = request.error;
            if (request.result == UnityWebRequest.Result.Success)
            {
                try
                {
                    JSONNode answer = JSON.Parse(request.downloadHandler.text);
                    host = answer["ip"];
                    port = answer["port"].AsInt;
                }
                catch (Exception e)
                {
                    problem = e.Message;
                }
            }

            if (string.IsNullOrEmpty(host) || port <= 0)
            {
                _serverAddressFailed = true;
                Util.LogError("Overlord: no game server address: " + (string.IsNullOrEmpty(problem) ? "bad answer" : problem));
                // The error type's own term is the message.
                LocalEventDispatcher.DispatchEvent_Error(CreateError("EF", DataValues.GOX_SERVER_ERR_IP_CONFIG, null));
                yield break;
            }

            _gameServerHost = host;
            _gameServerPort = port;
            Log("Game server address: " + host + ":" + port);
            // A retry that works lifts the lock the fatal error put on the menu.
            if (_serverAddressFailed)
            {
                _serverAddressFailed = false;
                LocalEventDispatcher.DispatchEvent_LockDown(false);
            }
        }
    }

    #endregion

    #region Game server

    /// <summary>
    /// Connects to the game server and logs in with the uid and session token the web server gave.
    /// The session start message follows a successful login.
    /// </summary>
    public void Login(string uid, string token)
    {
        _loginUser = uid;
        _loginToken = token;
        // Taken now: FacebookWrapper clears LoginFromFacebook right after calling Login. A Facebook
        // session resumed at start never sets it, so a non-guest uid (guests' are negative) counts too.
        _loginAccess = LoginFromFacebook || !uid.StartsWith("-") ? ACCESS_FACEBOOK : ACCESS_GUEST;

        CloseConnection();

        string host = string.IsNullOrEmpty(_gameServerHost) ? HostSettings.GameServerHost : _gameServerHost;
        int port = _gameServerPort > 0 ? _gameServerPort : HostSettings.GameServerPort;
        Log("Login uid " + uid + " (" + _loginAccess + "): connecting to " + host + ":" + port + "...");

        _smartFox = new SmartFox();
        _smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        _smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        _smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
        _smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        _smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        _smartFox.Connect(host, port);
    }

    /// <summary>
    /// Sends a request (REQ_* name, packed data) to the game server's extension. Without a
    /// connection the request is dropped with an error line.
    /// </summary>
    public void SendExtensionRequest(string name, SFSObject data)
    {
        if (_smartFox == null || !_smartFox.IsConnected)
        {
            Util.LogError("Overlord: not connected, request " + name + " dropped");
            return;
        }
        Log("Request " + name + " " + (data != null ? data.ToJson() : "{}"));
        _smartFox.Send(new ExtensionRequest(name, data));
    }

    public void SendRequestDeclareTrump()
    {
        SendExtensionRequest(CReqdataIngameTrumpDeclare.COMMAND_NAME, new CReqdataIngameTrumpDeclare().Pack());
    }

    public void SendRequestRefuseGame()
    {
        SendExtensionRequest(CReqdataIngameRefuse.COMMAND_NAME, new CReqdataIngameRefuse().Pack());
    }

    public void SendRequestDeclareDoubles(PieceScript piece)
    {
        CReqdataIngameDeclare request = new CReqdataIngameDeclare();
        request.card_code = piece.PieceCode;
        SendExtensionRequest(CReqdataIngameDeclare.COMMAND_NAME, request.Pack());
    }

    private void CloseConnection()
    {
        if (_smartFox == null)
            return;
        // Listeners go first, so the closing of an old connection is not taken for a lost one.
        _smartFox.RemoveAllEventListeners();
        _smartFox.Disconnect();
        _smartFox = null;
    }

    private void OnConnection(BaseEvent evt)
    {
        if (Param(evt, "success") is bool success && success)
        {
            Log("Connected, logging in uid " + _loginUser + "...");
            QLoginInDataS loginData = new QLoginInDataS();
            loginData.access = _loginAccess;
            // The scheme the client speaks to its web server (http or https).
            loginData.scheme = new Uri(HostSettings.WebServerUrl).Scheme;
            _smartFox.Send(new LoginRequest(_loginUser, _loginToken, ZONE_NAME, loginData.Pack()));
        }
        else
        {
            string message = Param(evt, "errorMessage") as string;
            Util.LogError("Overlord: cannot connect to the game server: " + message);
            CloseConnection();
            LocalEventDispatcher.DispatchEvent_Error(CreateError("EN", LOGIN_ERROR_TYPE, "Cannot connect to the game server..."));
            LocalEventDispatcher.DispatchEvent_MainMenuToLogin();
        }
    }

    private void OnLogin(BaseEvent evt)
    {
        QLoginResponseS response = new QLoginResponseS();
        ISFSObject data = Param(evt, "data") as ISFSObject;
        if (data != null)
            response.Unpack(data);
        Log("Logged in to the game server, uid " + response.uid);
    }

    private void OnLoginError(BaseEvent evt)
    {
        string message = Param(evt, "errorMessage") as string;
        Util.LogError("Overlord: login refused: " + message);
        CloseConnection();
        LocalEventDispatcher.DispatchEvent_Error(CreateError("EN", LOGIN_ERROR_TYPE, string.IsNullOrEmpty(message) ? "Login refused..." : message));
        LocalEventDispatcher.DispatchEvent_MainMenuToLogin();
    }

    /// <summary>
    /// An idle kick logs out for inactivity; any other loss (not one we asked for) shows the
    /// disconnect notice and sends the menu back to login.
    /// </summary>
    private void OnConnectionLost(BaseEvent evt)
    {
        string reason = Param(evt, "reason") as string;
        Log("Connection lost: " + reason);
        _smartFox = null;
        if (reason == "manual")
            return;

        LocalUserData.ClearData();
        if (reason == "idle")
        {
            LocalEventDispatcher.DispatchEvent_UserLogout(LogoutType.INACTIVITY);
        }
        else if (LockScreenUI.Instance != null)
        {
            LockScreenUI.Instance.ServerDisconnect();
        }
        LocalEventDispatcher.DispatchEvent_MainMenuToLogin();
    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        string command = Param(evt, "cmd") as string;
        ISFSObject data = Param(evt, "params") as ISFSObject ?? new SFSObject();
        Log("Message " + command);

        switch (command)
        {
            case CMessageSessionStart.COMMAND_NAME:
                OnSessionStart(data);
                break;
            case CMessageMoneyBonus.COMMAND_NAME:
                CMessageMoneyBonus moneyBonus = new CMessageMoneyBonus();
                moneyBonus.Unpack(data);
                LocalUserData.PendingMoney = moneyBonus;
                LocalUserData.MoneyValue = moneyBonus.money_total;
                LocalEventDispatcher.DispatchEvent_RewardMoney();
                break;
            case CMessageGoxBonus.COMMAND_NAME:
                CMessageGoxBonus goxBonus = new CMessageGoxBonus();
                goxBonus.Unpack(data);
                LocalUserData.PendingGox = goxBonus;
                LocalUserData.GoxValue = goxBonus.gox_total;
                LocalEventDispatcher.DispatchEvent_RewardGox();
                break;
            case CMessageDailyTimer.COMMAND_NAME:
                // DailyBonusManager listens under the message's name.
                CMessageDailyTimer dailyTimer = new CMessageDailyTimer();
                dailyTimer.Unpack(data);
                LocalEventDispatcher.DispatchEvent(CMessageDailyTimer.COMMAND_NAME, dailyTimer);
                break;
            case CMessageLobbyUpdateRoom.COMMAND_NAME:
                CMessageLobbyUpdateRoom roomUpdate = new CMessageLobbyUpdateRoom();
                roomUpdate.Unpack(data);
                LocalUserData.RoomsStatus[roomUpdate.id] = roomUpdate.players;
                LocalEventDispatcher.DispatchEvent_RoomUpdate(roomUpdate);
                break;
            default:
                // Other messages go out as events under their own name with their raw data.
                if (!string.IsNullOrEmpty(command))
                    LocalEventDispatcher.DispatchEvent(command, data);
                break;
        }
    }

    private void OnSessionStart(ISFSObject data)
    {
        CMessageSessionStart session = new CMessageSessionStart();
        session.Unpack(data);

        LocalUserData.UserPrivateProfile = session.profile_private;
        LocalUserData.UserPublicProfile = session.profile_public;
        LocalUserData.RoomListStakes = session.roomlist_stakes;
        LocalUserData.RoomlistTaxMultiplier = session.roomlist_tax_multiplier;
        LocalUserData.GameShop = session.game_shop;
        LocalUserData.GameCollection = session.game_collection;
        LocalUserData.LeaderboardsGeneral = session.leaderboards_general;
        LocalUserData.LeaderboardsMonthly = session.leaderboards_monthly;
        LocalUserData.LeaderboardsMonthlyMe = session.leaderboards_monthly_me;
        LocalUserData.LeaderboardsGeneralMe = session.leaderboards_general_me;
        LocalUserData.HasDailyBonus = session.flag_daily_bonus;
        LocalUserData.DailyBonusValue = session.daily_bonus_value;

        Log("Session started for " + session.profile_public.username + " (uid " + session.profile_public.uid + (LocalUserData.IsGuest ? ", guest" : "") + ")");
        LocalEventDispatcher.DispatchEvent_SessionStartData(session);
    }

    private static object Param(BaseEvent evt, string key)
    {
        object value;
        return evt.Params != null && evt.Params.TryGetValue(key, out value) ? value : null;
    }

    #endregion

    /// <summary>
    /// A Facebook logout signs out of Facebook, closes the game server connection and returns the
    /// menu to login; the other logout types are the lock screen's.
    /// </summary>
    private void OnUserLogout(object arg0)
    {
        if (!(arg0 is LogoutType type) || type != LogoutType.FACEBOOK)
            return;
        Log("Facebook logout...");
        _facebookWrapper.Logout();
        CloseConnection();
        LocalUserData.ClearData();
        LocalEventDispatcher.DispatchEvent_MainMenuToLogin();
    }

    private void Log(string text)
    {
        Util.Log("Overlord: " + text);
    }
}
