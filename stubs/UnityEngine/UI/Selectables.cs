// Stand-in for UnityEngine.UI controls: Selectable, Button, Toggle and Slider hold their state; nothing is drawn or clicked.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    // As in Unity, value stays within minValue..maxValue (0..1 unless the host sets the range).
    public class Slider : Selectable
    {
        private float _minValue;
        private float _maxValue = 1f;
        private float _value;

        public float minValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                this.value = _value;
            }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                this.value = _value;
            }
        }

        public float value
        {
            get { return _value; }
            set { _value = System.Math.Max(_minValue, System.Math.Min(_maxValue, value)); }
        }
    }
}
