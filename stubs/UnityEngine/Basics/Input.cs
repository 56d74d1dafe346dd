// Stand-in for UnityEngine (InputLegacyModule): the Input class, fed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, KeyCode[]> _buttons = new Dictionary<string, KeyCode[]>
        {
            { "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space } },
            { "Cancel", new[] { KeyCode.Escape } },
            { "Pause", new[] { KeyCode.Escape } },
            { "Jump", new[] { KeyCode.Space } },
            { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
            { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
            { "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
        };

        private static string[] _joystickNames = Array.Empty<string>();

        public static Vector3 mousePosition { get; private set; }

        public static bool anyKey => _held.Count > 0;

        public static bool anyKeyDown => _down.Count > 0;

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
            {
                if (_held.Add(key))
                {
                    _down.Add(key);
                }
            }
            else if (_held.Remove(key))
            {
                _up.Add(key);
            }
        }

        internal static void SetMouseButton(int button, bool pressed)
        {
            SetKey(KeyCode.Mouse0 + button, pressed);
        }

        internal static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        internal static void SetJoystickNames(string[] names)
        {
            _joystickNames = names;
        }

        internal static void SetAxis(string axisName, float value)
        {
            _axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
        }

        internal static void Reset()
        {
            _held.Clear();
            _down.Clear();
            _up.Clear();
            _axes.Clear();
            mousePosition = Vector3.zero;
            _joystickNames = Array.Empty<string>();
        }

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static float GetAxisRaw(string axisName)
        {
            if (_axes.TryGetValue(axisName, out float value) && value != 0f)
            {
                return value;
            }
            switch (axisName)
            {
                case "Horizontal":
                    return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
                // An unknown axis name gives 0 here, unlike Unity, which throws an
                // ArgumentException for axes not set up in the Input Manager.
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Gives the raw value here, while Unity's GetAxis smooths keyboard input toward its target
        /// over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static bool GetButton(string buttonName) => AnyOf(buttonName, _held);
        public static bool GetButtonDown(string buttonName) => AnyOf(buttonName, _down);
        public static bool GetButtonUp(string buttonName) => AnyOf(buttonName, _up);

        public static string[] GetJoystickNames() => (string[])_joystickNames.Clone();

        private static float KeyAxis(KeyCode first, KeyCode second)
        {
            return GetKey(first) || GetKey(second) ? 1f : 0f;
        }

        private static bool AnyOf(string buttonName, HashSet<KeyCode> keys)
        {
            // An unlisted button name gives false in this stub, unlike Unity, which throws an
            // ArgumentException for names not set up in the Input Manager.
            if (!_buttons.TryGetValue(buttonName, out KeyCode[] bound))
            {
                return false;
            }
            foreach (KeyCode key in bound)
            {
                if (keys.Contains(key))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
