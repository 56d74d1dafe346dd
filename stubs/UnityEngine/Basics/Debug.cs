// Stand-in for UnityEngine (CoreModule): Debug, silent unless env GAME_LOG=1.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static bool Enabled => Environment.GetEnvironmentVariable("GAME_LOG") == "1";

        public static void Log(object message)
        {
            if (Enabled)
            {
                Console.Out.WriteLine(message);
            }
        }

        public static void LogWarning(object message)
        {
            if (Enabled)
            {
                Console.Out.WriteLine("Warning: " + message);
            }
        }

        public static void LogError(object message)
        {
            if (Enabled)
            {
                Console.Out.WriteLine("Error: " + message);
            }
        }

        /// <summary>
        /// These DrawLine and DrawRay overloads draw nothing here, while Unity draws them in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 direction, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 direction)
        {
        }
    }
}
