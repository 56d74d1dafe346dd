// Stand-in for UnityEngine (CoreModule): Resources, serving the assets the host registered under a path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly List<(string Path, Object Asset)> _assets = new List<(string, Object)>();

        internal static void Register(string path, Object asset) => _assets.Add((Normalize(path), asset));

        internal static void Clear() => _assets.Clear();

        private static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        private static List<Object> Find(string path, Type type, bool withSubfolders)
        {
            string p = Normalize(path);
            return _assets
                .Where(a => !Object.IsNull(a.Asset) && (a.Path == p || (withSubfolders && (p.Length == 0 || a.Path.StartsWith(p + "/", StringComparison.Ordinal)))))
                .Select(a => type.IsInstanceOfType(a.Asset) ? a.Asset : typeof(Component).IsAssignableFrom(type) ? (a.Asset as GameObject)?.GetComponent(type) : null)
                .Where(o => !ReferenceEquals(o, null))
                .ToList();
        }

        public static T Load<T>(string path) where T : Object => (T)Find(path, typeof(T), false).FirstOrDefault();

        public static Object Load(string path) => Load<Object>(path);

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static Object[] LoadAll(string path, Type systemTypeInstance) => Find(path, systemTypeInstance, true).ToArray();

        public static T[] LoadAll<T>(string path) where T : Object => Find(path, typeof(T), true).Cast<T>().ToArray();

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            // Only objects in the live scene are searched, inactive ones included. Unity's
            // FindObjectsOfTypeAll also returns loaded assets such as prefabs.
            object[] found = Object.FindLive(type, true).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here. Unity also calls Awake and OnEnable on a new
        /// ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);

        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
