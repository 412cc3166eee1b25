using System;
using System.IO;
using System.Text.Json.Nodes;

/// <summary>
/// The server stand-ins (game server and web server) started once in the test process, on the ports
/// HostSettings gives, so the program's requests reach them as in a real run.
/// </summary>
public static class Servers
{
    private static GameServer _game;

    /// <summary>The game server's data (session.json); a test may change it for its own login.</summary>
    public static JsonObject GameData { get; private set; }

    public static void Start()
    {
        if (_game != null)
            return;
        Accounts accounts = new Accounts();
        GameData = Load("session.json");
        _game = new GameServer(GameData, accounts);
        _game.Start(HostSettings.GameServerPort);
        new WebServer(Load("web.json"), accounts).Start(HostSettings.WebServerUrl);
    }

    private static JsonObject Load(string fileName)
    {
        return (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, fileName)));
    }
}
