// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the controls keep
// their values, the events call their listeners. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_listeners.Add(call);

        public void RemoveListener(UnityAction call) => m_listeners.Remove(call);

        public void Invoke()
        {
            foreach (var listener in m_listeners.ToList())
            {
                listener();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => m_listeners.Add(call);

        public void RemoveListener(UnityAction<T0> call) => m_listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (var listener in m_listeners.ToList())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        /// <summary>
        /// A plain field here; Unity's Slider clamps value into minValue..maxValue and raises
        /// onValueChanged when it changes.
        /// </summary>
        public float value;
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        /// <summary>
        /// Plain field; Unity's Dropdown clamps it to the options' range and raises onValueChanged.
        /// </summary>
        public int value;
        public List<OptionData> options = new List<OptionData>();

        public void ClearOptions() => options.Clear();

        public void AddOptions(List<string> newOptions) => options.AddRange(newOptions.Select(o => new OptionData(o)));
    }
}
