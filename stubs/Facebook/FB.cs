// Stand-in for the Facebook SDK's Facebook.Unity.FB: sign-in as the user named in HostSettings; callbacks answer at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod { GET, POST, DELETE }

    public static class FB
    {
        static int _counter;
        static string _appLinkUrl, _appLinkRef, _appLinkExtras;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.Now; }
        }

        // No SDK window is ever shown, so onHideUnity is never called.
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Log("initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            // It only writes to the log, while the SDK's ActivateApp sends an app activation event
            // to Facebook.
            Log("app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized) { Answer(callback, FBResult.Failure("FB.Init() has not been called")); return; }
            // No login dialog opens and nothing is declined. The user from HostSettings is signed
            // in at once with every asked permission and a 60-day token, while the SDK lets the
            // user cancel or decline.
            var token = new AccessToken(HostSettings.FacebookToken, HostSettings.FacebookUserId, DateTime.Now.AddDays(60), DateTime.Now);
            AccessToken.CurrentAccessToken = token;
            Log("signed in as " + HostSettings.FacebookUserName + " (" + token.UserId + ")");
            var result = FBResult.Success(new Dictionary<string, object>
            {
                { "access_token", token.TokenString },
                { "user_id", token.UserId },
                { "expiration_timestamp", new DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds().ToString() },
                { "granted_permissions", (permissions ?? Enumerable.Empty<string>()).ToList() },
                { "declined_permissions", new List<string>() },
                { "callback_id", NextId() }
            });
            result.AccessToken = token;
            Answer(callback, result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Log("signed out");
        }

        // Graph API: "/me" (or "me") answers the signed-in user's profile with the asked fields this stand-in knows.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            string path = (query ?? string.Empty).Split('?')[0].Trim('/');
            if (!IsLoggedIn) { Answer(callback, FBResult.Failure("An active access token must be used to query information about the current user.")); return; }
            // Only a GET of the current user's profile is answered and formData is ignored, while
            // the SDK sends any Graph request to Facebook.
            if (path != "me" || method != HttpMethod.GET) { Answer(callback, FBResult.Failure("Unsupported graph request: " + method + " /" + path)); return; }
            string name = HostSettings.FacebookUserName ?? string.Empty;
            int space = name.LastIndexOf(' ');
            var known = new Dictionary<string, object>
            {
                { "id", HostSettings.FacebookUserId },
                { "name", name },
                { "first_name", space > 0 ? name.Substring(0, space) : name },
                { "last_name", space > 0 ? name.Substring(space + 1) : string.Empty }
            };
            string fields = null;
            int q = query.IndexOf('?');
            if (q >= 0)
                foreach (var part in query.Substring(q + 1).Split('&'))
                    if (part.StartsWith("fields=")) fields = Uri.UnescapeDataString(part.Substring(7));
            var asked = fields == null ? new[] { "id", "name" } : fields.Split(',').Select(f => f.Trim());
            var profile = new Dictionary<string, object>();
            foreach (var field in asked)
                if (known.ContainsKey(field)) profile[field] = known[field];
            if (!profile.ContainsKey("id")) profile["id"] = known["id"];
            Answer(callback, FBResult.Success(profile));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            // No share dialog opens and the share always succeeds, while the SDK's ShareLink shows
            // a dialog that the user may cancel.
            Log("share " + contentURL + " \"" + contentTitle + "\"");
            Answer(callback, FBResult.Success(new Dictionary<string, object> { { "postId", "post_" + NextId() }, { "callback_id", NextId() } }));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            // No request dialog opens and the request always succeeds with the given recipients.
            // Filters, excludeIds, maxRecipients and data are ignored.
            Log("app request \"" + title + "\": " + message);
            Answer(callback, FBResult.Success(new Dictionary<string, object>
            {
                { "request", "request_" + NextId() },
                { "to", (to ?? Enumerable.Empty<string>()).ToList() },
                { "callback_id", NextId() }
            }));
        }

        // Answers the app link a test set with TestSetAppLink, else a result without a link.
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            var data = new Dictionary<string, object> { { "callback_id", NextId() } };
            if (_appLinkUrl != null)
            {
                data["url"] = _appLinkUrl;
                data["target_url"] = _appLinkUrl;
                if (_appLinkRef != null) data["ref"] = _appLinkRef;
                if (_appLinkExtras != null) data["extras"] = _appLinkExtras;
            }
            var result = FBResult.Success(data);
            result.TargetUrl = _appLinkUrl;
            result.Ref = _appLinkRef;
            Answer(callback, result);
        }

        // Test-only: the app link the program was "opened with" (extrasJson is the JSON text of the link's extras).
        public static void TestSetAppLink(string targetUrl, string refValue = null, string extrasJson = null)
        {
            _appLinkUrl = targetUrl;
            _appLinkRef = refValue;
            _appLinkExtras = extrasJson;
        }

        internal static string NextId()
        {
            return (++_counter).ToString();
        }

        internal static void Answer<T>(FacebookDelegate<T> callback, FBResult result) where T : class, IResult
        {
            if (result.Error != null) Log("error: " + result.Error);
            callback?.Invoke(result as T);
        }

        internal static void Log(string message)
        {
            Debug.Log("[Facebook] " + message);
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Log("app invite " + appLinkUrl);
                Answer(callback, FBResult.Success(new Dictionary<string, object> { { "didComplete", true }, { "callback_id", NextId() } }));
            }

            // No install-time (deferred) link exists for a program run here.
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                Answer(callback, FBResult.Success(new Dictionary<string, object> { { "callback_id", NextId() } }));
            }
        }

        public static class Canvas
        {
            static FBResult _nextPayment;

            // Payments answer cancelled (unpaid) unless a test set the next answer with TestSetNextPaymentResult.
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                Log("pay " + quantity + " x " + product + " (" + action + ")");
                var result = _nextPayment;
                _nextPayment = null;
                if (result == null)
                {
                    result = FBResult.Success(new Dictionary<string, object> { { "cancelled", true }, { "callback_id", NextId() } });
                    result.Cancelled = true;
                }
                Answer(callback, result);
            }

            // Test-only, for the next Pay call: paid gives a completed payment; otherwise an error (with errorCode) or, without one, a cancel.
            public static void TestSetNextPaymentResult(bool paid, string error = null, long errorCode = 0)
            {
                if (paid)
                    _nextPayment = FBResult.Success(new Dictionary<string, object> { { "payment_id", "payment_" + NextId() }, { "status", "completed" }, { "callback_id", NextId() } });
                else if (error != null)
                {
                    _nextPayment = FBResult.Failure(error);
                    _nextPayment.ErrorCode = errorCode;
                }
                else
                {
                    _nextPayment = FBResult.Success(new Dictionary<string, object> { { "cancelled", true }, { "callback_id", NextId() } });
                    _nextPayment.Cancelled = true;
                }
            }
        }
    }
}
