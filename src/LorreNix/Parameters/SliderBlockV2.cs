using UnityEngine;
using UnityEngine.UI;

namespace LorreNix.Parameters
{
    /// <summary>
    /// A setting slider: keeps its value within min and max, shows it on the Slider, and raises
    /// OnValueChanged for each change.
    /// </summary>
    public class SliderBlockV2 : MonoBehaviour
    {
        [SerializeField] protected Slider slider;
        [SerializeField] protected float value;
        [SerializeField] protected float min;
        [SerializeField] protected float max = 1;

        public UnityEventFloat OnValueChanged;

        /// <summary>
        /// Value accessor, clamped to Min and Max. An unchanged value returns at once, so the UI
        /// scripts that set it every frame raise nothing.
        /// </summary>
        public float RawValue
        {
            get { return value; }
            set
            {
                var nValue = Mathf.Clamp(value, Min, Max);
                if (this.value == nValue) return;
                this.value = nValue;

                ApplySliderParameters();
                OnValueChanged.Invoke(this.value);
            }
        }

        public float Value => value;

        public float Min
        {
            get { return min; }
            set
            {
                min = value;
                ApplySliderParameters();
            }
        }

        public float Max
        {
            get { return max; }
            set
            {
                max = value;
                ApplySliderParameters();
            }
        }

        /// <summary>
        /// Puts min, max and value on the slider.
        /// </summary>
        public void ApplySliderParameters()
        {
            slider.minValue = min;
            slider.maxValue = max;
            slider.value = value;
        }
    }
}
