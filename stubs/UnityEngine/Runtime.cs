// Stand-in for Unity's player services: Debug (to the console), Application (data folder from HostSettings), PlayerPrefs
// (a JSON file in the data folder), Screen, and Input (this program has no touch screen: taps come through Engine.Tap).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>The data folder setting (HostSettings.DataFolder), created when first asked for.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(HostSettings.DataFolder);
                return HostSettings.DataFolder;
            }
        }

        /// <summary>The desktop platform this program runs on.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>The running program's name.</summary>
        public static string identifier
        {
            get { return (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Name; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Raised by Quit; the host ends the program.</summary>
        public static event Action quitting;

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            if (quitting != null) quitting();
        }

        internal static void ResetState()
        {
            targetFrameRate = -1;
            quitting = null;
        }
    }

    /// <summary>Int and string settings kept in PlayerPrefs.json in the data folder (written on each change).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return _values;
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                    {
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            if (p.Value.ValueKind == JsonValueKind.Number) _values[p.Name] = p.Value.GetInt32();
                            else if (p.Value.ValueKind == JsonValueKind.String) _values[p.Name] = p.Value.GetString();
                        }
                    }
                }
                catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
                {
                    Debug.LogError("PlayerPrefs: " + FilePath + " is not readable (" + e.Message + "); starting empty");
                }
                return _values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; Save(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Forgets the loaded values; they are read from the file again when next asked for.</summary>
        internal static void ResetState() { _values = null; }
    }

    public static class Screen
    {
        /// <summary>The width of the window the game lays out for (there is no real screen here).</summary>
        public static int width { get { return 1280; } }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>The touch screen and keys. This program has no touches; the host's taps go through Engine.Tap and its
    /// key presses through Engine.PressKey.</summary>
    public static class Input
    {
        static KeyCode _pressedKey;
        static int _pressedFrame = -1;

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        /// <summary>True during the frame in which the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key) { return _pressedFrame == Engine._frameCount && _pressedKey == key; }

        internal static void PressKey(KeyCode key, int frame)
        {
            _pressedKey = key;
            _pressedFrame = frame;
        }
    }
}
