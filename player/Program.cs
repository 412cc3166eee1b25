/*
 * A console driver for the engine: the main thread runs frames on a fixed 1/30 s schedule, while a
 * background thread feeds stdin lines into a blocking queue. Between frames the loop drains queued
 * commands into Apply, unless a `wait` deadline is still in the future. Apply parses each line
 * with Split, acts through Engine and SceneManager, and returns the time until which later
 * commands must stay queued. The loop ends when the flag `_quit` is set, by Application.quitting,
 * by a quit command or by the null that follows the end of input.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;

/// <summary>
/// Does the engine's part: registers the prefabs and scenes, loads Lobby, runs frames at about 30 a second and
/// applies the typed commands between frames.
/// </summary>
public static class Program
{
    const float FrameSeconds = 1f / 30f;
    const string Help = "commands: click NAME | drag NAME LIST [INDEX] | back | wait SECONDS | load SCENE | quit";

    static readonly BlockingCollection<string> Commands = new BlockingCollection<string>();
    /// <summary>
    /// Set by the quitting handler, by Apply and by the input sentinel, and checked by both loops,
    /// so each frame sees the latest value.
    /// </summary>
    static volatile bool _quit;

    public static int Main()
    {
        Application.quitting += () => _quit = true;
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Player: scene " + scene.name + " loaded");
        Scenes.Register();
        SceneManager.LoadScene(Scenes.Lobby);

        // stdin is read on its own thread; the end of input queues a null, which ends the program in turn.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                Commands.Add(line);
            Commands.Add(null);
        }) { IsBackground = true, Name = "stdin" };
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        // nextFrame is the clock time the next frame is due; waitUntil holds back commands until
        // the clock passes it.
        double nextFrame = 0, waitUntil = 0;
        while (!_quit)
        {
            Engine.Tick(FrameSeconds);
            nextFrame += FrameSeconds;
            string command;
            // TryTake comes last so that no command is taken out of the queue while a wait is
            // still running.
            while (!_quit && clock.Elapsed.TotalSeconds >= waitUntil && Commands.TryTake(out command))
            {
                if (command == null)
                    _quit = true;
                else
                    waitUntil = Math.Max(waitUntil, Apply(command, clock.Elapsed.TotalSeconds));
            }
            double ahead = nextFrame - clock.Elapsed.TotalSeconds;
            if (ahead > 0)
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
            else
                nextFrame = clock.Elapsed.TotalSeconds;
        }
        Console.WriteLine("Player: quit");
        return 0;
    }

    /// <summary>Applies one command; returns the time until which frames run before the next one (now, or the end
    /// of a wait).</summary>
    static double Apply(string line, double now)
    {
        List<string> words = Split(line);
        if (words.Count == 0)
            return now;
        Console.WriteLine("> " + line.Trim());
        string verb = words[0].ToLowerInvariant();
        try
        {
            switch (verb)
            {
                case "click":
                    // The remaining words are joined with single spaces, so an unquoted name that
                    // contains blanks still matches.
                    GameObject target = Find(string.Join(" ", words.GetRange(1, words.Count - 1)));
                    if (target != null)
                        Engine.Tap(target);
                    break;
                case "drag":
                    Drag(words);
                    break;
                case "back":
                    Engine.PressKey(KeyCode.Escape);
                    break;
                case "wait":
                    float seconds;
                    // The invariant culture makes "0.5" parse the same under any locale. A
                    // negative value gives a deadline that has already passed, so nothing waits.
                    if (words.Count == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        return now + seconds;
                    Console.WriteLine("usage: wait SECONDS");
                    break;
                case "load":
                    if (words.Count == 2)
                        SceneManager.LoadScene(words[1]);
                    else
                        Console.WriteLine("usage: load SCENE");
                    break;
                case "quit":
                case "exit":
                    _quit = true;
                    break;
                default:
                    Console.WriteLine("unknown command '" + verb + "'; " + Help);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }
        return now;
    }

    /// <summary>drag NAME LIST [INDEX]: a name may hold spaces (tiles are named "Piece 7 2"); the list is the last
    /// word, or the one before a closing index.</summary>
    static void Drag(List<string> words)
    {
        int index = -1;
        int last = words.Count - 1;
        // For `drag Piece 7 2 Row 3`, the 6 words end in "3", which sets the index to 3 and the
        // list to "Row", while words 1 to 3 form the name "Piece 7 2".
        if (words.Count >= 4 && int.TryParse(words[last], out index))
            last--;
        else
            index = -1;
        // At least the verb, one name word and the list must remain.
        if (last < 2)
        {
            Console.WriteLine("usage: drag NAME LIST [INDEX]");
            return;
        }
        GameObject element = Find(string.Join(" ", words.GetRange(1, last - 1)));
        GameObject listObject = Find(words[last]);
        if (element == null || listObject == null)
            return;
        ReorderableList list = listObject.GetComponent<ReorderableList>();
        if (list == null)
            Console.WriteLine(listObject.name + " is not a reorderable list");
        else
            ReorderableList.Drag(element, list, index);
    }

    static GameObject Find(string name)
    {
        GameObject go = Engine.Find(name);
        if (go == null)
            Console.WriteLine("no object named '" + name + "'");
        return go;
    }

    /// <summary>Words split on blanks; "double quotes" keep a name with blanks together.</summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        // After splitting on quotes, the odd-indexed parts lie inside quotes and are kept whole.
        // For example, `click "Play Button"` gives the words "click" and "Play Button".
        string[] parts = line.Trim().Split('"');
        for (int i = 0; i < parts.Length; i++)
        {
            if (i % 2 == 1)
                words.Add(parts[i]);
            else
                words.AddRange(parts[i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }
        return words;
    }
}
