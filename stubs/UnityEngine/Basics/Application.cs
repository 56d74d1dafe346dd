// Stand-in for UnityEngine (CoreModule): the Application and Screen classes.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static bool QuitRequested { get; set; }

        public static bool isPlaying => true;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "game-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only sets QuitRequested here, while Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }
}
