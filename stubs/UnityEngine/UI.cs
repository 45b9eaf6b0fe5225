// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): the controls keep their values;
// the host clicks, slides and toggles them. Not Unity itself.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn = true;
        ToggleGroup m_Group;
        public ToggleGroup group { get { return m_Group; } set { m_Group = value; value.toggles.Add(this); } }
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // In a group one toggle stays on: turning one on turns the others off, and the
                // only one on stays on.
                if (m_Group != null && !value && !m_Group.toggles.Exists(t => t != this && t.m_IsOn)) return;
                m_IsOn = value;
                if (m_Group != null && value) foreach (var other in m_Group.toggles) if (other != this) other.m_IsOn = false;
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        /// <summary>
        /// Clamped to a fixed 0 to 1 here; Unity clamps to minValue and maxValue, which default to
        /// 0 and 1.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = value < 0 ? 0 : value > 1 ? 1 : value; } }
    }
}
