// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builders the host registers (RegisterScene); LoadScene
// destroys the objects not kept across loads, runs the builder, sends Awake/OnEnable and raises sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        readonly string _name;
        readonly int _buildIndex;

        internal Scene(string name, int buildIndex)
        {
            _name = name;
            _buildIndex = buildIndex;
        }

        public string name { get { return _name ?? string.Empty; } }
        /// <summary>The order in which the scene was registered; -1 before any load.</summary>
        public int buildIndex { get { return _buildIndex; } }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> _builders = new List<KeyValuePair<string, Action>>();
        static readonly List<string> _pending = new List<string>();
        static Scene _active = new Scene(string.Empty, -1);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host hook: the builder makes the scene's objects in code; until it returns no Awake/OnEnable is sent.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (build == null) throw new ArgumentNullException(nameof(build));
            int index = _builders.FindIndex(b => b.Key == name);
            if (index >= 0) _builders[index] = new KeyValuePair<string, Action>(name, build);
            else _builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static Scene GetActiveScene() { return _active; }

        /// <summary>Loads at once when the host calls it; when asked for during a frame (or a tap), at its end.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.InDispatch) _pending.Add(sceneName);
            else Load(sceneName);
        }

        internal static void RunPendingLoads()
        {
            while (_pending.Count > 0)
            {
                string name = _pending[0];
                _pending.RemoveAt(0);
                Load(name);
            }
        }

        static void Load(string name)
        {
            int index = _builders.FindIndex(b => b.Key == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered (SceneManager.RegisterScene).");
                return;
            }
            Engine.EnterDispatch();
            try
            {
                Engine.DestroySceneObjects();
                _active = new Scene(name, index);
                Engine.BuildSuspended(_builders[index].Value);
                if (sceneLoaded == null) return;
                foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                {
                    try
                    {
                        handler(_active, LoadSceneMode.Single);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            finally
            {
                Engine.LeaveDispatch();
            }
        }

        internal static void ResetState()
        {
            _pending.Clear();
            _active = new Scene(string.Empty, -1);
            sceneLoaded = null;
        }
    }
}
