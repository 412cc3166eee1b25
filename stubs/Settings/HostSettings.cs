// Stand-in settings for the host: the one place server addresses, the signed-in user and the data folder are read
// from environment variables (loopback defaults).
using System;
using System.IO;

public static class HostSettings
{
    public static string GameServerHost { get; } = Read("RUMMY_GAME_HOST", "localhost");
    public static int GameServerPort { get; } = int.Parse(Read("RUMMY_GAME_PORT", "9933"));
    public static string WebServerUrl { get; } = WithSlash(Read("RUMMY_WEB_URL", "http://localhost:8089/"));
    public static string FacebookUserId { get; } = Read("RUMMY_FB_USER_ID", "10001");
    public static string FacebookUserName { get; } = Read("RUMMY_FB_USER_NAME", "Test Player");
    public static string FacebookToken { get; } = Read("RUMMY_FB_TOKEN", "local-token");
    public static string DataFolder { get; } = Read("RUMMY_DATA", Path.Combine(Path.GetTempPath(), "rummy-data"));
    public static string BugsnagEndpoint { get; } = Read("RUMMY_BUGSNAG_URL", WebServerUrl + "bugsnag");

    static string Read(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }

    static string WithSlash(string url)
    {
        return url.EndsWith("/") ? url : url + "/";
    }
}
