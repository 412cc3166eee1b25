/*
 * Wraps the Facebook Unity SDK for login, profile lookup, server-side login, app links, sharing,
 * invites and canvas payments. A login runs FacebookLogin, then FacebookAuthenticate, then
 * LogInWithReadPermissions and AuthCallback, then SetCredentials, which saves the raw login result
 * to PlayerPrefs and requests the profile. ProfileApiCallback then starts
 * Util.GoxServerLoginRequest, whose reply OnFBLoginResponse uses to log into Overlord and to fill
 * Overlord.AppLinkTagsActionsDictionary from the ads data. If the SDK is not initialized yet, the
 * _initOnFacebookLogin flag makes FacebookInitialize resume the login after FB.Init completes.
 * Errors leave through the OnAuthError and OnPaymentError delegates and through
 * LocalEventDispatcher.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using SimpleJSON;
using com.renredex.goxlib.messages;

public class FacebookWrapper : MonoBehaviour
{
    /// <summary>
    /// Holds a snapshot of AccessToken.CurrentAccessToken taken in SetCredentials, and later token
    /// changes do not update it.
    /// </summary>
    private AccessToken _fbAccessToken;
    /// <summary>
    /// Written by the FBLoginCredentials setter, but the getter reads PlayerPrefs instead of this
    /// field.
    /// </summary>
    private string _fbLoginCredentials;
    private bool _isFbLogin;
    /// <summary>
    /// Set when a login is requested before the SDK is initialized, and consumed exactly once by
    /// FacebookInitialize, which clears it and restarts authentication.
    /// </summary>
    private bool _initOnFacebookLogin;

    /// <summary>
    /// Stays null until SetupCallbacks assigns it, and while it is null CallOnAuthError and
    /// CallOnPaymentError do nothing.
    /// </summary>
    public System.Action<IResult> OnAuthError;
    public System.Action<IResult> OnPaymentError;

    // Internal variables
    private List<string> permissions = new List<string>() { "public_profile", "email", "user_friends" };

    /// <summary>
    /// Graph API path whose whole result is stored as Profile and forwarded to the login server.
    /// </summary>
    private string meQueryString = "/me?fields=id,name,last_name,first_name,picture,email";

    private IGraphResult _profile;

    /// <summary>
    /// Used as the type field of QMessageError so that listeners can tell the kind of Facebook
    /// failure.
    /// </summary>
    public const string FB_ERR_LOGIN = "FB_ERR_LOGIN";
    public const string FB_ERR_PAYMENT = "FB_ERR_PAYMENT";
    public const string FB_ERR_INIT = "FB_ERR_INIT";

    public AccessToken FBAccessToken
    {
        get { return _fbAccessToken; }
        set { _fbAccessToken = value; }
    }

    public string FBLoginCredentials
    {
        get
        {
            // Either branch reads PlayerPrefs, so the value survives app restarts, and with no
            // saved key GetString returns an empty string.
            if (PlayerPrefs.HasKey(DataValues.FBLoginCreds))
            {
                return PlayerPrefs.GetString(DataValues.FBLoginCreds);
            }
            else
                return PlayerPrefs.GetString(DataValues.FBLoginCreds);
        }
        set
        {
            _fbLoginCredentials = value;
            // PlayerPrefs.Save writes to disk at once instead of waiting for the application to
            // quit.
            PlayerPrefs.SetString(DataValues.FBLoginCreds, _fbLoginCredentials);
            PlayerPrefs.Save();
        }
    }

    public bool isFBLogin
    {
        get
        {
            // Every read of this property logs, and it is read on each FacebookInitialize call.
            Log("Facebook User " + (FB.IsLoggedIn ? "Logged In! " : "NOT Logged In!"));
            return FB.IsLoggedIn;
        }
    }

    public IGraphResult Profile
    {
        get
        {
            return _profile;
        }

        set
        {
            _profile = value;
        }
    }

    /// <summary>
    /// If the SDK is already initialized, FB.Init is skipped and SetUp runs synchronously.
    /// Otherwise SetUp only runs later, from InitCallback.
    /// </summary>
    public void Init()
    {
        Util.Log("Facebook Initialized check...");
        if (!FB.IsInitialized)
            FacebookInit();
        else
            SetUp();
    }

    private void SetUp()
    {
        // FacebookInitialize runs before ActivateApp, so a pending login or credential resume
        // starts first.
        FacebookInitialize();
        FacebookActivateApp();
    }


    private void FacebookInit()
    {
        Util.Log("Facebook Init...");

        // OnHideUnity is passed as the SDK's hide callback so that game time pauses while SDK UI
        // covers the game.
        FB.Init(InitCallback, OnHideUnity);
    }


    private void InitCallback()
    {
        Util.Log("Facebook InitCallback...");

        // A failed init dispatches an FB_ERR_INIT error and never reaches SetUp, so no app links
        // are requested and no login is resumed.
        if (FB.IsInitialized)
        {
            SetUp();
        }
        else
        {
            Util.Log("Failed to Initialize the Facebook SDK...");

            LocalEventDispatcher.DispatchEvent_Error(new QMessageError() { type = FB_ERR_INIT, behavior = "EN", extraText = "Facebook Initialization Error! Please Restart the App!" });
        }
    }

    private void SetupCallbacks()
    {
        // The delegates are assigned only when a MainMenuGUI instance exists, and otherwise they
        // keep whatever value they already had.
        if (MainMenuGUI.Instance)
        {
            Util.Log("Setup Facebook Callbacks...");
            OnAuthError = FacebookLoginError;
            OnPaymentError = FacebookPaymentError;
        }
    }

    private void FacebookPaymentError(IResult result)
    {
        // Uses the SDK's error text when present and a fixed fallback message otherwise.
        LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EN", FB_ERR_PAYMENT, !string.IsNullOrEmpty(result.Error) ? result.Error : "Facebok payment error..."));
    }

    private void FacebookLoginError(IResult result)
    {
        // The menu is returned to the login screen first, and the error is dispatched after it.
        LocalEventDispatcher.DispatchEvent_MainMenuToLogin();
        LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EN", FB_ERR_LOGIN, !string.IsNullOrEmpty(result.Error) ? result.Error : "Facebook login error..."));
    }

    private void FacebookGOXEdgeRequest()
    {
        // The stored credentials and the profile are sent to the game server, which checks the
        // token and answers through OnFBLoginResponse.
        Util.Log("Facebook EdgeRequest....");

        // use gox server to verify authenticity of token
        StartCoroutine(Util.GoxServerLoginRequest(FBLoginCredentials, Profile, OnFBLoginResponse));
    }

    private void OnFBLoginResponse(string json)
    {
        Log("On FB Login Response...");
        // The raw reply is kept in DataValues before parsing, so other code can read it later.
        DataValues.FB_LOGIN_RESPONSE_JSON = json;
        JSONNode rslt = JSON.Parse(DataValues.FB_LOGIN_RESPONSE_JSON);
        string status = rslt["status"];
        // Any status other than success or error, including a missing one, takes the default
        // branch: a generic error, then a return to the login screen.
        switch (status)
        {
            case "success":
                JSONArray users = rslt["user"].AsArray;
                // Only the first entry of the user array is used. For example,
                // {"status":"success","user":[{"uid":42,"token":"t"}]} leads to Login("42", "t").
                int uid = users[0]["uid"].AsInt;
                string sessionToken = users[0]["token"];

                Overlord.Instance.Login(uid.ToString(), sessionToken);
                // Clears the flag that FacebookAuthenticate set when the login began.
                Overlord.Instance.LoginFromFacebook = false;

                // The whole parsed reply is dispatched, so PAYMENTS listeners receive a JSONNode.
                LocalEventDispatcher.DispatchEvent(EventManager.PAYMENTS, rslt);

                // db payments for client
                JSONNode appLinkObj = rslt["FBAppLinkInvite"];

                // The catch logs and rethrows, so a failure here ends the method before the ads
                // data is parsed. Login and the PAYMENTS dispatch have already happened by then.
                try
                {
                    ParseAppLinkData(appLinkObj);
                }
                catch (Exception e)
                {
                    Util.Log(e.StackTrace);
                    throw;
                }

                JSONArray adsData = rslt["adsData"].AsArray;
                // Unlike the block above, an ads parsing failure is only logged, and the login
                // still completes.
                try
                {
                    ParseAdsData(adsData);
                }
                catch (Exception e)
                {
                    Util.LogError(e.StackTrace, null);
                }

                break;
            case "error":
                string errorMsg = rslt["msg"];
                LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EN", "CLIENT_LOGIN_ERROR", errorMsg));
                LocalEventDispatcher.DispatchEvent_MainMenuToLogin();
                break;
            default:
                LocalEventDispatcher.DispatchEvent_Error(Overlord.CreateError("EN", "CLIENT_LOGIN_ERROR", "Unknown error occured..."));
                LocalEventDispatcher.DispatchEvent_MainMenuToLogin();
                break;
        }
    }

    /// <summary>
    /// Each element is read as a two-item array holding a tag and a kind, and the kind picks the
    /// TagActions value. For example, ["abc","reward"] maps abc to REWARD. Unknown kinds are
    /// ignored, and a tag already in the dictionary keeps its first mapping.
    /// </summary>
    private void ParseAdsData(JSONArray adsData)
    {
        Util.Log("Ads Data: " + adsData.ToString());
        foreach (JSONArray tagElement in adsData)
        {
            Util.Log("Ads Data tag: " + tagElement.AsArray[0] + " - " + tagElement.AsArray[1]);
            switch ((string)tagElement.AsArray[1])
            {
                case "reward":
                    if (!Overlord.AppLinkTagsActionsDictionary.ContainsKey(tagElement.AsArray[0]))
                    {
                        Overlord.AppLinkTagsActionsDictionary.Add(tagElement.AsArray[0], SchemeTag.TagActions.REWARD);
                    }
                    break;
                case "fbinviteinstall":
                    if (!Overlord.AppLinkTagsActionsDictionary.ContainsKey(tagElement.AsArray[0]))
                    {
                        Overlord.AppLinkTagsActionsDictionary.Add(tagElement.AsArray[0], SchemeTag.TagActions.FB_INVITE_INSTALL);
                    }
                    break;
                case "fbinvite":

                    if (!Overlord.AppLinkTagsActionsDictionary.ContainsKey(tagElement.AsArray[0]))
                    {
                        Overlord.AppLinkTagsActionsDictionary.Add(tagElement.AsArray[0], SchemeTag.TagActions.FB_INVITE);
                    }
                    break;
                case "adsinstall":
                    if (!Overlord.AppLinkTagsActionsDictionary.ContainsKey(tagElement.AsArray[0]))
                    {
                        Overlord.AppLinkTagsActionsDictionary.Add(tagElement.AsArray[0], SchemeTag.TagActions.ADS_INSTALL);
                    }
                    break;
            }
        }
    }

    private void ParseAppLinkData(string appLinkData)
    {
        Util.Log("FB APP LINK: " + appLinkData);
    }

    /// <summary>
    /// There are three cases. A pending login restarts authentication, an existing session resumes
    /// with the stored credentials, and otherwise no login step runs. App links are requested in
    /// every case.
    /// </summary>
    public void FacebookInitialize()
    {
        Log("Facebook Initialized!");

        if (_initOnFacebookLogin)
        {
            _initOnFacebookLogin = false;
            FacebookAuthenticate();
        }
        else
        {
            if (isFBLogin)
            {
                SetCredentials();
            }
        }

        // deferred deeplink
        FacebookGetAppLink();
    }

    private void StopLoading()
    {
        Log("StopLoading...");
        Overlord.Instance.LoadingScreen.StopFakeLoading();
        LocalEventDispatcher.DispatchEvent_MainMenuToLogin();
    }

    public void FacebookGetAppLink()
    {
        // Both the current app link and the deferred one are requested, and both replies go to
        // HandleAppLinkResult, so it can run twice per start.
        FB.GetAppLink(GetAppLinkCallback);
        FB.Mobile.FetchDeferredAppLinkData(DefferedAppLinkCallback);
    }

    private void DefferedAppLinkCallback(IAppLinkResult result)
    {
        Util.Log("DefferedAppLink Callback...");
        HandleAppLinkResult(result);
    }

    /// <summary>
    /// https://developers.facebook.com/docs/unity/reference/current/app-links
    ///{"extras":{{
    ///  'deeplink_context': {
    ///    'promo_code': 'xyz'
    ///  },
    ///  'promo_code': 'xyz',
    ///  '_applink_tap_time': 232323
    ///}}}
    /// </summary>
    /// <param name="result"></param>
    private void HandleAppLinkResult(IAppLinkResult result)
    {
        // Most of this method only logs. The tag search can only match tags that OnFBLoginResponse
        // has already added to the dictionary.
        if (result == null)
        {
            Util.Log("Null Response\n");
            return;
        }

        if (!String.IsNullOrEmpty(result.Error))
            Log("Error Response:\n" + result.Error);
        else if (result.Cancelled)
            Log("Cancelled Response:\n" + result.RawResult);
        else if (!String.IsNullOrEmpty(result.RawResult))
            Log("Success Response:\n" + result.RawResult);
        else
            Log("Empty Response\n");

        Log("Result:\n" + result);

        // Loop through the AppLinkData keys and values
        Log("ResultDictionary:\n");

        var idx = 0;
        foreach (KeyValuePair<string, object> kvp in result.ResultDictionary)
        {
            Util.Log(idx + " " + kvp.Key + " " + kvp.Value);
            ++idx;
        }

        if (!string.IsNullOrEmpty(result.TargetUrl))
        {
            foreach (KeyValuePair<string, SchemeTag.TagActions> tagElementPair in Overlord.AppLinkTagsActionsDictionary)
            {
                Log("SEARCHING key: " + tagElementPair.Key + " - Tag value: " + tagElementPair.Value);
                // The first dictionary key found anywhere in TargetUrl is handled, and the break
                // below stops the search whether or not a value was extracted.
                if (result.TargetUrl.Contains(tagElementPair.Key))
                {
                    Log("FOUND Tag key: " + tagElementPair.Key + " - Tag value: " + tagElementPair.Value);
                    int valueStartIndex = result.TargetUrl.LastIndexOf(tagElementPair.Key);
                    int valueLastIndex = -1;
                    // The value runs from the end of the last occurrence of the key up to the
                    // first '?'. For example, with key "tagX" in "app/tagX123?y", the start is
                    // 4+4=8 and '?' is at 11, which gives "123". If '?' comes before the key, the
                    // loop does not run and the value is empty.
                    valueLastIndex = result.TargetUrl.IndexOf("?");
                    Log("valueStartIndex: " + valueStartIndex + " - valueLastIndex: " + valueLastIndex);
                    if (valueLastIndex != -1)
                    {
                        // Count() here is LINQ over the key's characters, which equals its Length.
                        valueStartIndex += tagElementPair.Key.Count();
                        string tagValueString = string.Empty;
                        for (int i = valueStartIndex; i < valueLastIndex; i++)
                        {
                            tagValueString += result.TargetUrl[i];
                        }
                        Log("valueString: " + (!string.IsNullOrEmpty(tagValueString) ? tagValueString : " is empty"));

                    }

                    break;
                }
            }
        }
        Log("result.Ref: " + (result.Ref != null ? result.Ref : "null"));

        // get data
        idx = 0;
        string jsonStr = string.Empty;
        // Only an "extras" entry in the result dictionary is examined. The target URL, deeplink
        // context and promo code are logged but never stored.
        if (Utilities.TryGetValue(result.ResultDictionary, "extras", out jsonStr))
        {
            JSONNode jsonNode = JSON.Parse(jsonStr);

            Log("extras - target_url: " + (string)jsonNode["target_url"]);

            if (jsonNode["extras"] != null)
            {
                JSONNode extrasNode = jsonNode["extras"];

                if (extrasNode["deeplink_context"] != null)
                {
                    JSONNode deepLinkNode = JSON.Parse(extrasNode["deeplink_context"].ToString());
                    JSONNode deepLinkNode2 = JSON.Parse(deepLinkNode.ToString());
                    JSONNode deepLinkNode3 = JSON.Parse(deepLinkNode2.ToString());

                    Util.Log("promoCode: " + deepLinkNode3.ToString());

                    if (deepLinkNode3["promo_code"] != null)
                    {
                        Log("promo_code: " + deepLinkNode3["promo_code"].ToString());
                    }
                    else
                    {
                        Log("promo_code: null");
                    }
                }
                else
                {
                    Log("deepLinkContext null...");
                }
            }
            else
            {
                Log("extras - deeplink_context: null");
            }
        }
    }

    private void GetAppLinkCallback(IAppLinkResult result)
    {
        Log("GetAppLinkCallback...");
        HandleAppLinkResult(result);
    }

    private void FacebookAuthenticate()
    {
        Log("Facebook Authenticate...");
        // The flag and the loading UI are set before the SDK check, so the loading screen also
        // shows while init has to run first.
        Overlord.Instance.LoginFromFacebook = true;
        SetupCallbacks();
        StartLoading();

        if (!FB.IsInitialized)
        {
            // if we were not initialized beforehand because FB was not installed on mobile yet we need to set a flag to true so that after we perform the action of installing it and it initializes we call this method and not return to the logged out screen.
            _initOnFacebookLogin = true;
            // After init, FacebookInitialize sees the flag and calls this method again, and that
            // second call logs in. If init fails, the flag stays set.
            Init();
        }
        else
        {
            // The read permissions requested are public_profile, email and user_friends.
            FB.LogInWithReadPermissions(permissions, AuthCallback);
        }
    }

    private void StartLoading()
    {
        Log("StartLoading...");
        if (MainMenuGUI.Instance)
        {
            MainMenuGUI.Instance.StartFakeLoading(MainMenuGUI.Instance.ChangeUIStateToLoggin);
        }
    }

    private void FacebookActivateApp()
    {
        Log("Facebook ActivateApp!");

        FB.ActivateApp();
    }

    private void OnHideUnity(bool isGameShown)
    {
        // With timeScale at 0, time-scaled updates and animations stop until the SDK reports that
        // the game is shown again.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    private void AuthCallback(ILoginResult result)
    {
        // Cancellation and every other failure take the else branch and go through
        // CallOnAuthError.
        if (FB.IsLoggedIn)
        {
            Log("Facebook Authenticate callback... " + FB.IsLoggedIn);
            SetCredentials(result);
        }
        else
        {
            // User cancelled login
            Log("User cancelled login");
            CallOnAuthError(result);
        }
    }

    /// <summary>
    /// When called without a result on the resume path, the credentials saved in an earlier session
    /// are kept.
    /// </summary>
    private void SetCredentials(ILoginResult result = null)
    {
        Log("Set Facebook Credentials...");

        // Cache the login credentials
        if (result != null)
        {
            // Credentials are saved before the profile request because the server login started
            // from the profile callback reads them.
            FBLoginCredentials = result.RawResult;
        }

        Log("FBLoginCredentials.RawResult: " + (string.IsNullOrEmpty(FBLoginCredentials) ? "empty" : "set"));

        FBAccessToken = AccessToken.CurrentAccessToken;

        // The request is asynchronous, and the server login only starts once ProfileApiCallback
        // succeeds.
        FacebookRequestProfile();

        LogAccessToken();
        RefreshFBAccessToken();
    }

    private void LogAccessToken()
    {
        Log("Date now: " + DateTime.Now);
        Log("AccessToken.CurrentAccessToken: " + AccessToken.CurrentAccessToken);
        // The token string is logged only as empty or set, never as its value.
        Log("AccessToken.CurrentAccessToken.TokenString: " + (string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString) ? "empty" : "set"));
        Log("AccessToken.CurrentAccessToken.ExpirationTime: " + AccessToken.CurrentAccessToken.ExpirationTime);
        Log("AccessToken.CurrentAccessToken.LastRefresh: " + AccessToken.CurrentAccessToken.LastRefresh);
    }

    private void RefreshFBAccessToken()
    {

    }

    private void RefreshCallback(IAccessTokenRefreshResult result)
    {
        AccessToken.CurrentAccessToken = result.AccessToken;
        LogAccessToken();
    }

    private void CallOnAuthError(IResult result)
    {
        if (OnAuthError != null)
        {
            OnAuthError(result);
        }
    }

    private void CallOnPaymentError(IResult result)
    {
        if (OnPaymentError != null)
        {
            OnPaymentError(result);
        }
    }

    void FacebookRequestProfile()
    {
        FB.API(meQueryString, HttpMethod.GET, ProfileApiCallback);
    }

    private void ProfileApiCallback(IGraphResult result)
    {
        // On success the profile is stored before FacebookGOXEdgeRequest runs, because the server
        // request sends it. An error ends the login through the auth error delegate.
        if (string.IsNullOrEmpty(result.Error))
        {
            Log("Profile Api Callback...");
            Log(result.RawResult);
            Profile = result;
            FacebookGOXEdgeRequest();
        }
        else
        {
            Log("ProfileApiCallback: Error: " + result.Error);
            CallOnAuthError(result);
        }
    }

    public void FacebookConnect()
    {
        FacebookLogin();
    }

    void Start()
    {
    }

    public void Share(string contentURL,
        string contentTitle = "",
        string contentDescription = "",
        string photoURL = "")
    {
        // contentURL must be an absolute URI or the Uri constructor throws UriFormatException,
        // while an empty photoURL becomes a null link.
        var link = new System.Uri(contentURL);
        var photoLink = string.IsNullOrEmpty(photoURL) ? null : new System.Uri(photoURL);

        FB.ShareLink(
            link,
            contentTitle,
            contentDescription,
            photoLink,
            ShareCallback
        );
    }

    public void InviteFriends()
    {
        Log("InviteFriends... ");
        // No recipients or filters are set, so the SDK's own friend picker chooses the recipients,
        // and the result is only logged.
        FB.AppRequest(
                "Come play Gox Rummy Meld with me!"     //message
                , null                                  //recipients
                , null                                  //filters
                , null                                  //excludeIds
                , null                                  //maxRecipients
                , string.Empty                          //data
                , "Invite Friends"                      //title
                , FacebookAppRequestCallback);
    }

    private void FacebookAppRequestCallback(IAppRequestResult result)
    {
        Log("FacebookAppRequestCallback " + result.RawResult);
    }


    public void TestAppInvite()
    {
        // The invite is sent only when DataValues.FB_APP_LINK has been set.
        if (!string.IsNullOrEmpty(DataValues.FB_APP_LINK))
        {
            AppInvite(DataValues.FB_APP_LINK, "https://www.globalbrigades.org/media_gallery/thumb/320/0/Engineering_2014_Icon_Small.png");
        }
        else
        {
            Log("AppLink not set...");
        }
    }

    // URI - Uri for the content to share, or null.
    // previewImageUri - A preview image to show with the shared content, or null.
    // callback - A Callback to handle the serverside response.
    public void AppInvite(string appLinkURI, string imagePreviewURI = null)
    {
        // An empty or null preview becomes a null Uri, and appLinkURI must parse as a URI.
        FB.Mobile.AppInvite(new System.Uri(appLinkURI), string.IsNullOrEmpty(imagePreviewURI) ? null : new System.Uri(imagePreviewURI), FacebookInviteCallback);
    }

    private void FacebookInviteCallback(IAppInviteResult result)
    {
        // Cancelled is checked before Error, so a cancelled invite is reported as cancelled even
        // when it carries error text.
        if (result.Cancelled)
        {
            UnityEngine.Debug.Log("Facebook Wrapper: Invite Error: " + result.Error);
            AndroidMessage.Create("Facebook", "Share Cancelled...");
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            UnityEngine.Debug.Log("Facebook Wrapper: Invite Error: " + result.Error);
            AndroidMessage.Create("Facebook", "Invite Error... " + result.Error);
        }
        else
        {
            Log("Invite success!");
            AndroidMessage.Create("Facebook", "Invite Successful...");
        }
    }

    private void Log(object obj)
    {
        // Every message gets a "Facebook Wrapper:" prefix and a fixed log colour.
        Util.Log("Facebook Wrapper: " + obj, ColorX.FromHex("#4286f4FF"));
    }

    private void ShareCallback(IShareResult result)
    {
        if (result.Cancelled)
        {
            UnityEngine.Debug.Log("Facebook Wrapper: ShareLink Error: " + result.Error);
            AndroidMessage.Create("Facebook", "Share Cancelled...");
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            UnityEngine.Debug.Log("Facebook Wrapper: ShareLink Error: " + result.Error);
            AndroidMessage.Create("Facebook", "Share Error... " + result.Error);
        }
        else
        {
            Log("ShareLink success!");
            AndroidMessage.Create("Facebook", "Share Successful...");
        }
    }


    public void FacebookLogin()
    {
        Log("FacebookLogin: ");

        FacebookAuthenticate();
    }

    public void Logout()
    {
        Log("Logout!  ---    FB.IsLoggedIn:" + FB.IsLoggedIn);
        // Only the SDK session is ended, and the credentials saved in PlayerPrefs are left in
        // place.
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
    }


    public void Purchase(string iapCode)
    {
        FacebookPurchase(iapCode);
    }

    private void FacebookPurchase(string iapCode)
    {
        Util.Log("FacebookPurchase... " + iapCode);
        // Requests the product given by iapCode with action "purchaseitem" and quantity 1, and
        // FacebookPayCallback receives the result.
        FB.Canvas.Pay(iapCode, "purchaseitem", 1, null, null, null, null, null, FacebookPayCallback);
    }

    private void FacebookPayCallback(IPayResult result)
    {
        // A cancelled payment, error text or a positive ErrorCode all go to the payment error
        // delegate. Only a clean result dispatches PAYMENTS_LOADING_TOGGLE with true.
        if (result.Cancelled)
        {
            Log("Pay Error: Cancelled");
            CallOnPaymentError(result);
        }
        else if (!string.IsNullOrEmpty(result.Error) || result.ErrorCode > 0)
        {
            Log("Pay Error: " + result.Error + " ErrorCode: " + result.ErrorCode);
            CallOnPaymentError(result);
        }
        else
        {
            Log("Pay Successful! \n" + result.RawResult);
            LocalEventDispatcher.DispatchEvent(EventManager.PAYMENTS_LOADING_TOGGLE, true);
        }

    }
}
