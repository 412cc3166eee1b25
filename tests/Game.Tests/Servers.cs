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

    public static void Start()
    {
        if (_game != null)
            return;
        Accounts accounts = new Accounts();
        _game = new GameServer(Load("session.json"), accounts);
        _game.Start(HostSettings.GameServerPort);
        new WebServer(Load("web.json"), accounts).Start(HostSettings.WebServerUrl);
    }

    private static JsonObject Load(string fileName)
    {
        return (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, fileName)));
    }
}
