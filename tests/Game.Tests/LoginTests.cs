/*
 * Tests of the login flow, which drive the Lobby scene through the engine harness and check what
 * it shows, logs and stores. xUnit builds a new instance for each test, so the constructor
 * (Scenes.Register, Servers.Start) runs before every test and Dispose runs after it. Most tests
 * first call Lobby to reset static state and load the scene. They then tap buttons, dispatch
 * events or invoke private handlers, and wait on recorded events or on Output text. Finally they
 * assert on active objects, LocalUserData, Overlord and the lock screen. Heard records the events
 * a test listens for, and LoginBy pairs it with a tap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using com.renredex.goxlib.model.rummymeld;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>L1–L4, L7, L10, L13: start, logins, the lock screen, LocalUserData, Facebook calls.</summary>
public class LoginTests : EngineTest, IDisposable
{
    /// <summary>
    /// Reflection flags for private instance members, used to reach the OnFBLoginResponse and
    /// OnGuestLoginResponse handlers and the _smartFox and _tcp fields.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

    public LoginTests()
    {
        Scenes.Register();
        Servers.Start();
    }

    // No Facebook session, user or lock is left for the tests that follow.
    public void Dispose()
    {
        AccessToken.CurrentAccessToken = null;
        LocalUserData.ClearData();
        MainMenuGUI.IsLocked = false;
    }

    /// <summary>
    /// Session builds a Facebook token from HostSettings with its expiry one day after now and its
    /// last refresh now.
    /// </summary>
    static AccessToken Session() { return new AccessToken(HostSettings.FacebookToken, HostSettings.FacebookUserId, DateTime.Now.AddDays(1), DateTime.Now); }

    /// <summary>
    /// Static state outlives a test, so each piece is reset before the scene loads. A session
    /// passed in is already current when the scene starts, which L3 uses for a login at start.
    /// Frames(2) gives the loaded scene two frames to start up.
    /// </summary>
    static void Lobby(AccessToken facebookSession = null)
    {
        AccessToken.CurrentAccessToken = facebookSession;
        LocalUserData.ClearData();
        MainMenuGUI.IsLocked = false;
        DataValues.FB_LOGIN_RESPONSE_JSON = null;
        Overlord.AppLinkTagsActionsDictionary.Clear();
        Overlord.GoxPaymentsInfoArray = Overlord.ChipsPaymentsInfoArray = null;
        SceneManager.LoadScene("Lobby");
        Frames(2);
    }

    /// <summary>
    /// Heard registers one listener per name and returns the shared list that the listeners append
    /// to. A long or bool payload is added after a space, giving entries such as "UPDATE_CHIPS 300"
    /// and "PAYMENTS_LOADING_TOGGLE True". Any other payload type records the bare name.
    /// </summary>
    static List<string> Heard(params string[] names)
    {
        List<string> heard = new List<string>();
        foreach (string name in names)
            EventManager.AddEventListener(name, data => heard.Add(name + (data is long || data is bool ? " " + data : "")));
        return heard;
    }

    /// <summary>
    /// Active uses activeInHierarchy, so an object under an inactive container counts as inactive.
    /// </summary>
    static bool Active(string name) { return Engine.Find(name).activeInHierarchy; }
    static void Tap(string name) { Engine.Tap(Engine.Find(name)); }
    static LockScreenUI Lock { get { return LockScreenUI.Instance; } }
    static FacebookWrapper Facebook { get { return MainMenuGUI.Instance.FacebookManager; } }

    /// <summary>
    /// Listeners go on before the tap, so events the tap raises at once are caught. The wait ends
    /// at SESSION_START_DATA, and callers get the list to check the other two events later.
    /// </summary>
    static List<string> LoginBy(string button)
    {
        List<string> heard = Heard(EventManager.SESSION_START_DATA, EventManager.PAYMENTS_LOADING_TOGGLE, EventManager.MENU_TO_LOGIN);
        Tap(button);
        WaitFor(() => heard.Contains(EventManager.SESSION_START_DATA));
        return heard;
    }

    /// <summary>
    /// The close button is checked with activeSelf, which reads its own flag rather than its
    /// parents'.
    /// </summary>
    static void AssertLockScreen(string message, string icon, bool closable)
    {
        Assert.True(Lock.Container.gameObject.activeInHierarchy);
        Assert.Equal(message, Lock.DisplayMessage.text);
        Assert.Equal(icon, Lock.ErrorIconImage.sprite.name);
        Assert.Equal(closable, Lock.CloseButton.gameObject.activeSelf);
    }

    // L1
    [Fact]
    public void Login_ProgramStartsAtLoginScreenWithVersionPanelAndBackQuits()
    {
        Lobby();
        // The server address log is awaited so the login screen is checked after start-up has
        // finished.
        WaitFor(() => Output.Contains("Overlord: Game server address"));
        Assert.True(Active("LoginContainer"));
        Assert.False(Active("LobbyContainer"));
        Assert.False(Active("VersionCheck"));
        Assert.True(Active("GuestButton") && Active("FacebookButton") && Active("LoginButton"));

        LoginScreenUI login = MainMenuGUI.Instance.LoginScreen;
        // The version check hides the guest and Facebook buttons but leaves LoginButton active.
        login.EnableCheckAppVersion();
        Assert.True(Active("VersionCheck") && Active("LoginButton"));
        Assert.False(Active("GuestButton") || Active("FacebookButton"));
        login.DisableCheckAppVersion();
        Assert.True(Active("GuestButton") && Active("FacebookButton"));
        Assert.False(Active("VersionCheck"));

        Engine.PressKey(KeyCode.Escape);
        // One frame lets the Escape press reach the quit handler.
        Frames(1);
        Assert.Contains("MainMenuGUI: QuitApp...", Output);
        Assert.Contains("Application.Quit", Output);
    }

    // L2
    [Fact]
    public void Login_GuestTapStartsAGuestSessionFromTheGameServer()
    {
        Lobby();
        LoginBy("GuestButton");
        // A guest's user field starts with "-", unlike the Facebook uid "10001" in L3.
        Assert.Contains("REQ login {\"zone\":\"RummyMeld\",\"user\":\"-", Output);
        Assert.Contains("\"access\":\"guest\"", Output);
        Assert.True(LocalUserData.IsGuest);
        Assert.StartsWith("Guest ", LocalUserData.UserPublicProfile.username);
        Assert.Equal(10000, LocalUserData.MoneyValue);
        Assert.Equal(25, LocalUserData.GoxValue);
        // Cast<int> turns the stakes into an int sequence so it can be compared with the expected
        // array.
        Assert.Equal(new[] { 100, 500, 1000, 5000 }, LocalUserData.RoomListStakes.Cast<int>());
        Assert.Equal(2, Overlord.GoxPaymentsInfoArray.Count);
        Assert.True(Active("LobbyContainer"));
        Assert.False(Active("LoginContainer"));
    }

    // L4 and its branch: a signed-in Facebook session logs in through Facebook, otherwise as a guest.
    [Theory]
    [InlineData(false, "guest")]
    [InlineData(true, "facebook")]
    public void Login_PlainLoginButtonUsesTheDevicesAccount(bool facebookSession, string access)
    {
        Lobby();
        // The token is set after Lobby cleared it, so only its presence at tap time picks the
        // access type.
        if (facebookSession)
            AccessToken.CurrentAccessToken = Session();
        LoginBy("LoginButton");
        Assert.Contains("\"access\":\"" + access + "\"", Output);
        Assert.Equal(!facebookSession, LocalUserData.IsGuest);
        Assert.True(Active("LobbyContainer"));
    }

    // L3: a tap on the Facebook button, or a Facebook session the program starts with.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Login_FacebookLogsInThroughTheWebServerWithPaymentsAndAdsTags(bool sessionAtStart)
    {
        // With sessionAtStart true the token exists as the scene loads and no tap is made;
        // otherwise the Facebook button is tapped on a scene with no token.
        Lobby(sessionAtStart ? Session() : null);
        if (!sessionAtStart)
            Tap("FacebookButton");
        WaitFor(() => LocalUserData.IsNotNull);
        // The "signed in" line is expected only on the tap path; a session present at start logs
        // in without it.
        Assert.Equal(!sessionAtStart, Output.Contains("[Facebook] signed in as Test Player (10001)"));
        Assert.Contains("login uid 10001 (Test Player)", Output);
        Assert.Contains("REQ login {\"zone\":\"RummyMeld\",\"user\":\"10001\"", Output);
        Assert.Contains("\"access\":\"facebook\"", Output);
        Assert.False(Overlord.Instance.LoginFromFacebook);
        Assert.Equal(10001, LocalUserData.UserPublicProfile.uid);
        Assert.Equal("Test Player", LocalUserData.UserPublicProfile.username);
        Assert.False(LocalUserData.IsGuest);
        // The payment info field is spelled Ammount in the model.
        Assert.Equal(new[] { 1000, 5000 }, Overlord.GoxPaymentsInfoArray.Select(p => p.Ammount));
        Assert.Equal(new[] { 1000, 25000 }, Overlord.ChipsPaymentsInfoArray.Select(p => p.Ammount));
        Assert.Equal(new Dictionary<string, SchemeTag.TagActions>
        {
            { "promo", SchemeTag.TagActions.REWARD }, { "invite", SchemeTag.TagActions.FB_INVITE },
            { "inviteinstall", SchemeTag.TagActions.FB_INVITE_INSTALL }, { "adsinstall", SchemeTag.TagActions.ADS_INSTALL }
        }, Overlord.AppLinkTagsActionsDictionary);
        Assert.True(Active("LobbyContainer"));
    }

    // L3/L2: a login answer other than success shows the error and returns to the login screen.
    [Theory]
    [InlineData(true, "{\"status\":\"error\",\"msg\":\"Facebook token rejected\"}", "Facebook token rejected")]
    [InlineData(true, "{\"status\":\"banned\"}", "Unknown error occured...")]
    [InlineData(false, "{\"status\":\"error\",\"msg\":\"No guests now\"}", "No guests now")]
    [InlineData(false, "{\"status\":\"success\",\"user\":[]}", "The login answer holds no user...")]
    public void Login_WebLoginErrorAnswerShowsTheErrorAndReturnsToLogin(bool facebook, string answer, string message)
    {
        Lobby();
        List<string> heard = Heard(EventManager.ERROR_EVENT, EventManager.MENU_TO_LOGIN);
        // Fake loading with ChangeUIStateToLoggin hides the login container, so the test can see
        // the error path bring it back.
        MainMenuGUI.Instance.StartFakeLoading(MainMenuGUI.Instance.ChangeUIStateToLoggin);
        Assert.False(Active("LoginContainer"));
        object handler = facebook ? Facebook : MainMenuGUI.Instance;
        // The chosen private response handler is called directly with the answer JSON, with no web
        // request. For example, facebook=false with {"status":"success","user":[]} must still fail
        // with "The login answer holds no user...".
        handler.GetType().GetMethod(facebook ? "OnFBLoginResponse" : "OnGuestLoginResponse", Hidden).Invoke(handler, new object[] { answer });
        // Exactly these two events, in this order: the error first, then the return to login.
        Assert.Equal(new[] { EventManager.ERROR_EVENT, EventManager.MENU_TO_LOGIN }, heard);
        AssertLockScreen(message, "error_normal", true);
        Assert.True(Active("LoginContainer"));
        // Twelve frames give the loading container time to close before it is checked.
        Frames(12);
        Assert.False(Active("LoadingContainer"));
        Assert.Null(LocalUserData.UserPublicProfile);
        // No game server login request may follow a failed web login.
        Assert.DoesNotContain("REQ login", Output);
    }

    // L2: the game server refusing the login.
    [Fact]
    public void Login_GameServerRefusalShowsItsReasonAndReturnsToLogin()
    {
        Lobby();
        List<string> heard = Heard(EventManager.MENU_TO_LOGIN);
        // The server refuses uid 4242 with this token. The test waits for MENU_TO_LOGIN and then
        // reads the reason on the lock screen.
        Overlord.Instance.Login("4242", "stale-token");
        WaitFor(() => heard.Count > 0);
        AssertLockScreen("Unknown user 4242: log in through the web server first", "error_normal", true);
        Assert.True(Active("LoginContainer"));
        Assert.False(LocalUserData.IsNotNull);
    }

    // L7
    [Theory]
    [InlineData("EN", "E013", null, "A new version of the game is available. Please update to keep playing.", "error_normal", true, false, false)]
    [InlineData("EF", DataValues.GOX_SERVER_ERR_IP_CONFIG, null, "Could not get the game server address. Please try again.", "error_fatal", false, true, true)]
    [InlineData("UN", "CLIENT_LOGIN_ERROR", "Try again later", "Try again later", "error_fatal", true, false, false)]
    [InlineData("EN", "FB_ERR_PAYMENT", "", "The Facebook payment failed.", "error_normal", true, false, false)]
    public void Login_ErrorEventSetsLockScreenMessageIconAndButtons(string behavior, string type, string extra, string message, string icon, bool closable, bool recoverIP, bool lockedAfter)
    {
        Lobby();
        // In the "UN" row the menu starts locked, and the expected lockedAfter of false means that
        // error leaves IsLocked false. The "EF" IP-config row instead ends locked with the recover
        // button shown.
        MainMenuGUI.IsLocked = behavior == "UN";
        LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError(behavior, type, extra));
        AssertLockScreen(message, icon, closable);
        // Only E013 shows the update button.
        Assert.Equal(type == "E013", Lock.UpdateAppButton.gameObject.activeSelf);
        Assert.Equal(recoverIP, Lock.RecoverIPButton.gameObject.activeSelf);
        Assert.Equal(lockedAfter, MainMenuGUI.IsLocked);
    }

    [Fact]
    public void Login_FatalErrorCannotBeClosedAndLocksLoginsANormalOneCloses()
    {
        Lobby();
        // After an "EF" error, Escape must not quit and the close tap must leave the lock screen
        // up. A guest tap is then refused with no POST sent.
        LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EF", "E001", "Fatal"));
        Engine.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.DoesNotContain("QuitApp", Output);
        Tap("LockCloseButton");
        // The close tap is given fifteen frames to take effect before the container is checked.
        Frames(15);
        Assert.True(Lock.Container.gameObject.activeInHierarchy);
        Tap("GuestButton");
        Frames(5);
        Assert.Contains("LoginAsGuest refused: the menu is locked", Output);
        Assert.DoesNotContain("POST /", Output);

        // A later "EN" error makes the lock screen closable again, even after the fatal one.
        LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EN", "E002", "Normal"));
        Tap("LockCloseButton");
        Frames(15);
        Assert.False(Lock.Container.gameObject.activeInHierarchy);
    }

    [Fact]
    public void Login_LockScreenUpdateOpensTheStoreAndRecoverIPAsksTheServerAgain()
    {
        Lobby();
        WaitFor(() => Output.Contains("Overlord: Game server address"));
        LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EN", "E013", null));
        Tap("UpdateAppButton");
        Assert.Contains("Application.OpenURL: market://details?id=" + Application.identifier, Output);

        LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EF", DataValues.GOX_SERVER_ERR_IP_CONFIG, null));
        // Split length is the occurrence count plus one, so comparing lengths before and after
        // shows exactly one more serverip request.
        int asked = Output.Split("GET /serverip").Length;
        Tap("RecoverIPButton");
        Assert.False(Lock.Container.gameObject.activeInHierarchy);
        // The address log appears once at start and once after recovery, so the split gives three
        // parts.
        WaitFor(() => Output.Split("Overlord: Game server address").Length == 3);
        Assert.Equal(asked + 1, Output.Split("GET /serverip").Length);
    }

    // L7: logout for inactivity, the quit question, shut down.
    [Theory]
    [InlineData("INACTIVITY", "You have been Disconnected due to Innactivity...", true)]
    [InlineData("ON_DEMAND", "Are you sure you want to quit the game?", false)]
    [InlineData("SHUTDOWN", "Server has shut down, come back in few minutes!", true)]
    public void Login_LockScreenNotices(string notice, string message, bool shown)
    {
        Lobby();
        // SHUTDOWN goes through the lock screen directly; the other notices arrive as logout
        // events, with the LogoutType parsed from the row's name.
        if (notice == "SHUTDOWN")
            Lock.ServerShutDown();
        else
            LocalEventDispatcher.DispatchEvent_UserLogout(Enum.Parse<Overlord.LogoutType>(notice));
        // ON_DEMAND sets the quit question text but leaves the container hidden, so its icon is
        // checked only when shown.
        Assert.Equal(message, Lock.DisplayMessage.text);
        Assert.Equal(shown, Lock.Container.gameObject.activeInHierarchy);
        if (shown)
            Assert.Equal("error_normal", Lock.ErrorIconImage.sprite.name);
    }

    [Fact]
    public void Login_LostConnectionShowsDisconnectClearsUserAndReturnsToLogin()
    {
        Lobby();
        List<string> heard = LoginBy("GuestButton");
        // The network drops the connection under the client.
        object smartFox = typeof(Overlord).GetField("_smartFox", Hidden).GetValue(Overlord.Instance);
        ((TcpClient)smartFox.GetType().GetField("_tcp", Hidden).GetValue(smartFox)).Client.Shutdown(SocketShutdown.Both);
        WaitFor(() => heard.Contains(EventManager.MENU_TO_LOGIN));
        AssertLockScreen("You Have been disconnected from the server!", "error_normal", true);
        Assert.False(LocalUserData.IsNotNull);
        Assert.True(Active("LoginContainer"));
    }

    // L10
    [Fact]
    public void Login_UserDataSettersRaiseTheirEventsAndClearDataKeepsBalances()
    {
        // No scene is loaded in this test, so an EventManager is created by hand for the
        // listeners.
        new GameObject("Events").AddComponent<EventManager>();
        LocalUserData.ClearData();
        List<string> heard = Heard(EventManager.UPDATE_GOX, EventManager.UPDATE_CHIPS, EventManager.PROFILE_UPDATE);
        CUserProfilePublicS profile = new CUserProfilePublicS { uid = -7, money = 300 };
        LocalUserData.UserPublicProfile = profile;
        // Assigning the same profile object again raises no events. The expected list has one
        // "UPDATE_CHIPS 300" and one "PROFILE_UPDATE", both from the first assignment.
        LocalUserData.UserPublicProfile = profile;
        LocalUserData.UserPrivateProfile = new CUserProfilePrivateS { gox = 12 };
        LocalUserData.MoneyValue = 450;
        LocalUserData.GoxValue = 9;
        Assert.Equal(new[] { "UPDATE_CHIPS 300", "PROFILE_UPDATE", "UPDATE_GOX 12", "UPDATE_CHIPS 450", "UPDATE_GOX 9" }, heard);
        // The MoneyValue setter writes through to the profile object that was assigned.
        Assert.Equal(450, profile.money);
        // The profile with uid -7 is reported as a guest.
        Assert.True(LocalUserData.IsGuest);

        heard.Clear();
        // ClearData raises no events and drops the profiles, but the gox and money values still
        // read 9 and 450 afterwards.
        LocalUserData.ClearData();
        Assert.Empty(heard);
        Assert.False(LocalUserData.IsNotNull);
        Assert.False(LocalUserData.IsGuest);
        Assert.Null(LocalUserData.UserPrivateProfile);
        Assert.Equal(9, LocalUserData.GoxValue);
        Assert.Equal(450, LocalUserData.MoneyValue);
    }

    // L13
    [Fact]
    public void Login_FacebookShareInviteAndAppInviteReportSuccess()
    {
        Lobby();
        Facebook.Share("https://localhost/rummy", "Rummy Meld");
        Facebook.InviteFriends();
        Facebook.TestAppInvite();
        Assert.Contains("[Facebook] share https://localhost/rummy \"Rummy Meld\"", Output);
        Assert.Contains("[Message] Facebook: Share Successful...", Output);
        // The app request callback is logged with a request id starting "request_".
        Assert.Contains("FacebookAppRequestCallback {\"request\":\"request_", Output);
        Assert.Contains("[Facebook] app invite " + DataValues.FB_APP_LINK, Output);
        Assert.Contains("[Message] Facebook: Invite Successful...", Output);
    }

    [Theory]
    [InlineData(false, null, "Facebok payment error...")]
    [InlineData(false, "Card declined", "Card declined")]
    [InlineData(true, null, null)]
    public void Login_FacebookPayReportsPaidOrTheErrorOnTheLockScreen(bool paid, string error, string message)
    {
        Lobby();
        List<string> heard = LoginBy("FacebookButton");
        // The (false, null) row sets no result and relies on the default outcome, whose message is
        // spelled "Facebok" in the code.
        if (paid || error != null)
            FB.Canvas.TestSetNextPaymentResult(paid, error, error != null ? 5 : 0);
        Facebook.Purchase("gox_1000");
        Assert.Contains("[Facebook] pay 1 x gox_1000 (purchaseitem)", Output);
        // The loading toggle with True is heard only on a paid purchase; a failed one shows the
        // lock screen instead.
        Assert.Equal(paid, heard.Contains("PAYMENTS_LOADING_TOGGLE True"));
        Assert.Equal(!paid, Lock.Container.gameObject.activeInHierarchy);
        if (!paid)
            AssertLockScreen(message, "error_normal", true);
    }

    [Fact]
    public void Login_FacebookLogoutSignsOutClosesTheSessionAndReturnsToLogin()
    {
        Lobby();
        List<string> heard = LoginBy("FacebookButton");
        LocalEventDispatcher.DispatchEvent_UserLogoutFacebook();
        // Two frames let the sign-out and the return to login take effect.
        Frames(2);
        Assert.Contains("[Facebook] signed out", Output);
        Assert.False(FB.IsLoggedIn);
        Assert.False(LocalUserData.IsNotNull);
        Assert.Contains(EventManager.MENU_TO_LOGIN, heard);
        Assert.True(Active("LoginContainer"));
        Assert.False(Lock.Container.gameObject.activeInHierarchy);
    }

    // L13: an app link is matched against the tags from the login's ads data.
    [Theory]
    [InlineData(true, "rummymeld://open/promo42?src=fb", "FOUND Tag key: promo - Tag value: REWARD", "valueString: 42")]
    [InlineData(true, "rummymeld://open/adsinstall7?src=ad", "FOUND Tag key: adsinstall - Tag value: ADS_INSTALL", "valueString: 7")]
    [InlineData(true, "rummymeld://open/other?src=fb", null, null)]
    [InlineData(false, "rummymeld://open/promo42?src=fb", null, null)]
    public void Login_AppLinkMatchesTheAdsDataTags(bool loggedIn, string url, string found, string value)
    {
        Lobby();
        // Without a login the tag dictionary stays empty after Lobby cleared it, so nothing can
        // match even a promo link.
        if (loggedIn)
            LoginBy("FacebookButton");
        FB.TestSetAppLink(url, "ref1", "{\"extras\":{\"deeplink_context\":{\"promo_code\":\"xyz\"}}}");
        // The finally block clears the test app link so a failure here does not leave it set for
        // later tests.
        try
        {
            Facebook.FacebookGetAppLink();
        }
        finally
        {
            FB.TestSetAppLink(null);
        }
        // The ref and the extras are logged whether or not a tag matches.
        Assert.Contains("result.Ref: ref1", Output);
        Assert.Contains("promo_code: \"xyz\"", Output);
        // For example, "promo42" matches the promo tag and logs value 42, while "other" matches no
        // tag.
        if (found == null)
            Assert.DoesNotContain("FOUND Tag key", Output);
        else
        {
            Assert.Contains(found, Output);
            Assert.Contains(value, Output);
        }
    }
}
