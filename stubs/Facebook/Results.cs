// Stand-in for the Facebook SDK's Facebook.Unity result types (IResult and the per-call results) and AccessToken.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IAppInviteResult : IResult { }
    public interface IAppLinkResult : IResult { string TargetUrl { get; } string Ref { get; } }
    public interface IPayResult : IResult { long ErrorCode { get; } }
    public interface IAccessTokenRefreshResult : IResult { AccessToken AccessToken { get; } }

    // One result class for every call: RawResult is the JSON of ResultDictionary (or of the error).
    internal class FBResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult, IAppLinkResult, IPayResult, IAccessTokenRefreshResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public string TargetUrl { get; set; }
        public string Ref { get; set; }
        public long ErrorCode { get; set; }

        internal static FBResult Success(Dictionary<string, object> data)
        {
            return new FBResult { ResultDictionary = data, RawResult = JsonSerializer.Serialize(data) };
        }

        internal static FBResult Failure(string error)
        {
            var data = new Dictionary<string, object> { { "error", error } };
            return new FBResult { Error = error, ResultDictionary = data, RawResult = JsonSerializer.Serialize(data) };
        }

        public override string ToString()
        {
            return "Result { Error = " + (Error ?? "null") + ", Cancelled = " + Cancelled + ", RawResult = " + (RawResult ?? "null") + " }";
        }
    }

    /// <summary>
    /// Unlike the SDK's AccessToken, this one has no Permissions list, and its constructor takes no
    /// permissions.
    /// </summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public string UserId { get; private set; }
        public DateTime? LastRefresh { get; private set; }

        public AccessToken(string tokenString, string userId, DateTime expirationTime, DateTime? lastRefresh)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            LastRefresh = lastRefresh;
        }

        // The token string itself is left out.
        public override string ToString()
        {
            return "AccessToken { UserId = " + UserId + ", ExpirationTime = " + ExpirationTime + " }";
        }
    }

    public static class Utilities
    {
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            object found;
            if (dictionary != null && dictionary.TryGetValue(key, out found) && found is T)
            {
                value = (T)found;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
