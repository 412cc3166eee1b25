// Stand-in for the game's servers: starts the game server and the web server on loopback (ports and URL from HostSettings) until Ctrl-C, stdin EOF or a "quit" line.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;
using System.Threading;

public static class Program
{
    private static readonly object PrintLock = new object();

    public static int Main()
    {
        Accounts accounts = new Accounts();
        GameServer game = new GameServer(Load("session.json"), accounts);
        WebServer web = new WebServer(Load("web.json"), accounts);
        game.Start(HostSettings.GameServerPort);
        web.Start(HostSettings.WebServerUrl);

        ManualResetEventSlim stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            stop.Set();
        };
        // A plain kill (SIGTERM) stops the servers the same way.
        using PosixSignalRegistration terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
        {
            context.Cancel = true;
            stop.Set();
        });
        Thread input = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
            }
            stop.Set();
        }) { IsBackground = true, Name = "stdin" };
        input.Start();

        Print("Ready. Ctrl-C, end of input or \"quit\" stops the servers.");
        stop.Wait();
        web.Stop();
        game.Stop();
        Print("Stopped.");
        return 0;
    }

    /// <summary>One line to the console per call, whichever thread prints.</summary>
    public static void Print(string line)
    {
        lock (PrintLock)
        {
            Console.WriteLine(line);
        }
    }

    private static JsonObject Load(string fileName)
    {
        string path = Path.Combine(AppContext.BaseDirectory, fileName);
        return (JsonObject)JsonNode.Parse(File.ReadAllText(path));
    }
}
