using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a clean engine world, frame stepping, and the console (what the scripts and the
/// server stand-in log) captured so a test can read it.
/// </summary>
public abstract class EngineTest
{
    private static readonly StringBuilder Captured = new StringBuilder();

    /// <summary>Before any setting is read: free loopback ports and a fresh data folder for this test run.</summary>
    [ModuleInitializer]
    internal static void UseOwnPortsAndDataFolder()
    {
        Environment.SetEnvironmentVariable("RUMMY_GAME_PORT", FreePort().ToString());
        Environment.SetEnvironmentVariable("RUMMY_WEB_URL", "http://localhost:" + FreePort() + "/");
        Environment.SetEnvironmentVariable("RUMMY_DATA", Directory.CreateTempSubdirectory("rummy-tests").FullName);
    }

    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static EngineTest()
    {
        Console.SetOut(TextWriter.Synchronized(new StringWriter(Captured)));
    }

    protected EngineTest()
    {
        Engine.Reset();
        // Reset ends every download in flight; in the program they live on, so the loader's static lists would
        // keep them as active requests for ever and use up its slots.
        foreach (FieldInfo field in typeof(AssetLoader).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            (field.GetValue(null) as IDictionary)?.Clear();
        lock (Console.Out)
            Captured.Clear();
    }

    /// <summary>Everything printed since the test began.</summary>
    protected static string Output
    {
        get { lock (Console.Out) return Captured.ToString(); }
    }

    protected static void Frames(int count, float seconds = 1f / 30f)
    {
        for (int i = 0; i < count; i++)
            Engine.Tick(seconds);
    }

    /// <summary>Runs frames (with short real pauses, for the servers and web requests) until the condition holds.</summary>
    protected static void WaitFor(Func<bool> condition, float timeoutSeconds = 10f)
    {
        DateTime end = DateTime.Now.AddSeconds(timeoutSeconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out waiting; output:\n" + Output);
            Engine.Tick(1f / 30f);
            Thread.Sleep(5);
        }
    }
}
