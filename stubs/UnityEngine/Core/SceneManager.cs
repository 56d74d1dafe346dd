// Stand-in for UnityEngine (CoreModule): SceneManager, running the scene builders the host registered.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<(string Name, int Index, Action Build)> _scenes = new List<(string, int, Action)>();
        private static (string Name, int Index, Action Build)? _pending;

        internal static string ActiveName { get; private set; } = "";

        internal static int ActiveIndex { get; private set; } = -1;

        public static void LoadScene(int sceneBuildIndex) => Load(_scenes.FindIndex(s => s.Index == sceneBuildIndex), "#" + sceneBuildIndex);

        public static void LoadScene(string sceneName) => Load(_scenes.FindIndex(s => s.Name == sceneName), sceneName);

        private static void Load(int found, string what)
        {
            if (found < 0)
            {
                EngineHost.Report(new InvalidOperationException("Scene '" + what + "' couldn't be loaded because it has not been registered."));
                return;
            }
            _pending = _scenes[found];
            // Outside a frame the scene is built at once, while Unity's LoadScene always completes
            // in the next frame.
            if (!EngineHost.InFrame)
            {
                LoadPending();
            }
        }

        internal static void Register(string name, int index, Action build)
        {
            _scenes.RemoveAll(s => s.Name == name || s.Index == index);
            _scenes.Add((name, index, build));
        }

        internal static void LoadPending()
        {
            if (_pending == null)
            {
                return;
            }
            var scene = _pending.Value;
            _pending = null;
            foreach (GameObject go in GameObject.Live)
            {
                if (!go._destroyed && go.transform._parent == null && !go._dontDestroyOnLoad)
                {
                    EngineHost.DestroyNow(go);
                }
            }
            Time._levelLoadTime = Time._time;
            ActiveName = scene.Name;
            ActiveIndex = scene.Index;
            EngineHost.Build(scene.Build);
        }

        internal static void Reset()
        {
            _scenes.Clear();
            _pending = null;
            ActiveName = "";
            ActiveIndex = -1;
        }
    }
}
