// Stand-in for uGUI's Slider: a value kept within 0..1; a change runs onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();

        float current;

        public float value
        {
            get { return current; }
            set
            {
                // Always clamps to 0..1 here, whereas Unity clamps to the slider's
                // minValue..maxValue.
                float v = Mathf.Clamp01(value);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}
