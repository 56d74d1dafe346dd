// Stand-in for Luminosity.IO (InputManager package): control schemes, bindings, SaveData and GamepadVibration.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Luminosity.IO
{
    public sealed class ControlScheme
    {
        internal readonly string UniqueID;
        internal readonly Dictionary<string, List<InputBinding>> Actions = new Dictionary<string, List<InputBinding>>();

        internal ControlScheme(string uniqueID)
        {
            UniqueID = uniqueID;
        }

        internal List<InputBinding> GetBindings(string action)
        {
            return action != null && Actions.TryGetValue(action, out List<InputBinding> bindings) ? bindings : null;
        }
    }

    // One binding, written as text: "Space" (a button), "D/A" (a key pair: positive/negative) or
    // "Axis:Name" (the UnityEngine.Input axis of that name: sticks, triggers, mouse).
    internal sealed class InputBinding
    {
        private readonly InputType _type;
        private readonly KeyCode _positive;
        private readonly KeyCode _negative;
        private readonly string _axis;

        private InputBinding(InputType type, KeyCode positive, KeyCode negative, string axis)
        {
            _type = type;
            _positive = positive;
            _negative = negative;
            _axis = axis;
        }

        internal static InputBinding Parse(string text)
        {
            if (text.StartsWith("Axis:", StringComparison.Ordinal))
            {
                return new InputBinding(InputType.AnalogAxis, KeyCode.None, KeyCode.None, text.Substring(5));
            }
            string[] keys = text.Split('/');
            Enum.TryParse(keys[0], out KeyCode positive);
            KeyCode negative = KeyCode.None;
            if (keys.Length > 1)
            {
                Enum.TryParse(keys[1], out negative);
            }
            return new InputBinding(keys.Length > 1 ? InputType.DigitalAxis : InputType.Button, positive, negative, null);
        }

        internal bool Held => _type == InputType.AnalogAxis ? Input.GetAxisRaw(_axis) > 0.5f : Input.GetKey(_positive);

        // Analog bindings count as held buttons only: they give no Down/Up edges.
        internal bool Down => _type != InputType.AnalogAxis && Input.GetKeyDown(_positive);

        internal bool Up => _type != InputType.AnalogAxis && Input.GetKeyUp(_positive);

        /// <summary>
        /// Readings here are raw, with no dead zone, sensitivity, gravity, snap or invert, all of
        /// which the package's bindings can apply to their values.
        /// </summary>
        internal float Value
        {
            get
            {
                switch (_type)
                {
                    case InputType.AnalogAxis:
                        return Mathf.Clamp(Input.GetAxisRaw(_axis), -1f, 1f);
                    case InputType.DigitalAxis:
                        return (Input.GetKey(_positive) ? 1f : 0f) - (Input.GetKey(_negative) ? 1f : 0f);
                    default:
                        return Input.GetKey(_positive) ? 1f : 0f;
                }
            }
        }

        public override string ToString()
        {
            switch (_type)
            {
                case InputType.AnalogAxis:
                    return "Axis:" + _axis;
                case InputType.DigitalAxis:
                    return _positive + "/" + _negative;
                default:
                    return _positive.ToString();
            }
        }
    }

    public sealed class SaveData
    {
        internal readonly List<ControlScheme> ControlSchemes = new List<ControlScheme>();
    }

    public struct GamepadVibration
    {
        public float LeftMotor;
        public float RightMotor;
    }
}
