// Stand-in for Luminosity.IO (InputManager package): named buttons and axes bound to keys, saved to PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

namespace Luminosity.IO
{
    public class InputManager : MonoBehaviour
    {
        internal const string KeyboardScheme = "KeyboardAndMouse";
        internal const string GamepadScheme = "fff7d837547044b68b20f00997ab546a";
        internal const string WirelessControllerScheme = "59cc2ff4bf35447499eef2013a94d80f";
        private const string PrefsPrefix = "Luminosity.";

        // Every scheme starts with the keyboard and mouse binding, then its joystick binding (the
        // "binding 2" InputHandler reads to notice a stick), then the arrow keys or a trigger.
        private static readonly string[] KeyBindings =
        {
            "Horizontal=D/A", "Vertical=W/S", "HorizontalR=Axis:Mouse X", "VerticalR=Axis:Mouse Y", "Fire1=Mouse0",
            "Fire2=Mouse1", "Dash=Space", "UseItem=Q", "Interact=E", "Change=Tab", "Map=M", "Pause=Escape"
        };
        private static readonly string[] StickBindings =
        {
            "Horizontal=Axis:Horizontal", "Vertical=Axis:Vertical", "HorizontalR=Axis:HorizontalR", "VerticalR=Axis:VerticalR"
        };
        private static readonly string[] GamepadBindings =
        {
            "Fire1=JoystickButton5", "Fire2=Axis:Fire2", "Dash=JoystickButton0", "UseItem=JoystickButton3",
            "Interact=JoystickButton2", "Change=JoystickButton4", "Map=JoystickButton6", "Pause=JoystickButton7"
        };
        private static readonly string[] WirelessControllerBindings =
        {
            "Fire1=JoystickButton5", "Fire2=JoystickButton7", "Dash=JoystickButton1", "UseItem=JoystickButton3",
            "Interact=JoystickButton0", "Change=JoystickButton4", "Map=JoystickButton8", "Pause=JoystickButton9"
        };
        private static readonly string[] ExtraBindings =
        {
            "Horizontal=RightArrow/LeftArrow", "Vertical=UpArrow/DownArrow", "Dash=Axis:Dash"
        };

        private static readonly List<InputBinding> NoBindings = new List<InputBinding>();

        private static InputManager s_instance;
        private static SaveData s_config;
        private static ControlScheme s_playerOne;

        // The unique ID of the control scheme player one uses.
        public string PlayerOneDefault = KeyboardScheme;

        public static bool anyKey => Input.anyKey;

        public static Vector2 mousePosition => Input.mousePosition;

        private void Awake()
        {
            if (s_instance != null && s_instance != this)
            {
                Destroy(this);
                return;
            }
            s_instance = this;
            Initialize();
        }

        private void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
                s_config = null;
                s_playerOne = null;
            }
        }

        // Builds the schemes from the defaults and the bindings saved in PlayerPrefs, then gives
        // player one the scheme PlayerOneDefault names.
        public void Initialize()
        {
            Apply(PlayerOneDefault, true);
        }

        public void LoadDefault()
        {
            Apply(PlayerOneDefault, false);
        }

        public void PlayerPrefsSaveInputConfig()
        {
            foreach (ControlScheme scheme in Config.ControlSchemes)
            {
                foreach (KeyValuePair<string, List<InputBinding>> action in scheme.Actions)
                {
                    for (int i = 0; i < action.Value.Count; i++)
                    {
                        PlayerPrefs.SetString(PrefsKey(scheme, action.Key, i), action.Value[i].ToString());
                    }
                }
            }
            PlayerPrefs.Save();
        }

        // Host-facing: what the package's rebind buttons on the settings screens do to player one's scheme.
        public static void Rebind(string action, int index, string binding)
        {
            Bindings(action, PlayerID.One)[index] = InputBinding.Parse(binding);
        }

        public static bool GetButton(string buttonName, PlayerID playerID = PlayerID.One)
        {
            return Bindings(buttonName, playerID).Exists(b => b.Held);
        }

        public static bool GetButtonDown(string buttonName, PlayerID playerID = PlayerID.One)
        {
            return Bindings(buttonName, playerID).Exists(b => b.Down);
        }

        public static bool GetButtonUp(string buttonName, PlayerID playerID = PlayerID.One)
        {
            return Bindings(buttonName, playerID).Exists(b => b.Up);
        }

        // The binding pushed furthest gives the value. There is no smoothing: GetAxis equals GetAxisRaw.
        public static float GetAxis(string axisName, PlayerID playerID = PlayerID.One)
        {
            return GetAxisRaw(axisName, playerID);
        }

        public static float GetAxisRaw(string axisName, PlayerID playerID = PlayerID.One)
        {
            float result = 0f;
            foreach (InputBinding binding in Bindings(axisName, playerID))
            {
                float value = binding.Value;
                if (Mathf.Abs(value) > Mathf.Abs(result))
                {
                    result = value;
                }
            }
            return result;
        }

        public static float GetAxisRawBinding2(string axisName)
        {
            List<InputBinding> bindings = Bindings(axisName, PlayerID.One);
            return bindings.Count > 1 ? bindings[1].Value : 0f;
        }

        // Without an InputManager in the scene, player one gets the keyboard scheme.
        private static SaveData Config
        {
            get
            {
                if (s_config == null)
                {
                    Apply(KeyboardScheme, true);
                }
                return s_config;
            }
        }

        // Only player one has a control scheme.
        private static List<InputBinding> Bindings(string action, PlayerID playerID)
        {
            // The package gives each of players One to Four a scheme and logs an error for an
            // action the scheme lacks; this stub reads any other player or unknown action as no
            // bindings, giving false and 0 with no log.
            List<InputBinding> bindings = Config != null && playerID == PlayerID.One ? s_playerOne.GetBindings(action) : null;
            return bindings ?? NoBindings;
        }

        private static void Apply(string playerOneScheme, bool loadSaved)
        {
            SaveData config = new SaveData();
            config.ControlSchemes.Add(BuildScheme(KeyboardScheme, StickBindings, loadSaved));
            config.ControlSchemes.Add(BuildScheme(GamepadScheme, Concat(StickBindings, GamepadBindings), loadSaved));
            config.ControlSchemes.Add(BuildScheme(WirelessControllerScheme, Concat(StickBindings, WirelessControllerBindings), loadSaved));
            s_config = config;
            s_playerOne = config.ControlSchemes.Find(s => s.UniqueID == playerOneScheme) ?? config.ControlSchemes[0];
        }

        private static ControlScheme BuildScheme(string uniqueID, string[] joystickBindings, bool loadSaved)
        {
            ControlScheme scheme = new ControlScheme(uniqueID);
            foreach (string[] table in new[] { KeyBindings, joystickBindings, ExtraBindings })
            {
                foreach (string entry in table)
                {
                    int split = entry.IndexOf('=');
                    string action = entry.Substring(0, split);
                    if (!scheme.Actions.TryGetValue(action, out List<InputBinding> bindings))
                    {
                        bindings = new List<InputBinding>();
                        scheme.Actions[action] = bindings;
                    }
                    string key = PrefsKey(scheme, action, bindings.Count);
                    string text = loadSaved && PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : entry.Substring(split + 1);
                    bindings.Add(InputBinding.Parse(text));
                }
            }
            return scheme;
        }

        private static string[] Concat(string[] first, string[] second)
        {
            string[] result = new string[first.Length + second.Length];
            first.CopyTo(result, 0);
            second.CopyTo(result, first.Length);
            return result;
        }

        private static string PrefsKey(ControlScheme scheme, string action, int index)
        {
            return PrefsPrefix + scheme.UniqueID + "." + action + "." + index;
        }
    }
}
