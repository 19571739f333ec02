// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): texts
// and images hold their values; a toggle flips on a pointer click and a group keeps one on.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> _calls;

        public void AddListener(UnityAction<T0> call) { _calls += call; }
        public void Invoke(T0 arg0) { if (_calls != null) _calls(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class ToggleGroup : Behaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void TurnOthersOff(Toggle on)
        {
            foreach (Toggle t in toggles.ToArray())
                if (t != on && t.isOn) t.isOn = false;
        }
    }

    /// <summary> m_IsOn and m_Group are its saved values, as prefabs give them. </summary>
    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public bool m_IsOn;
        public ToggleGroup m_Group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // Switching off always sticks here, whereas Unity turns a toggle back on if its
                // active group disallows switch-off and no other toggle is on.
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.TurnOthersOff(this);
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.toggles.Remove(this);
                m_Group = value;
                if (value == null || !gameObject.activeInHierarchy) return;
                value.toggles.Add(this);
                if (m_IsOn) value.TurnOthersOff(this);
            }
        }

        void OnEnable()
        {
            if (m_Group != null && !m_Group.toggles.Contains(this)) m_Group.toggles.Add(this);
        }

        void OnDisable()
        {
            if (m_Group != null) m_Group.toggles.Remove(this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The event data is ignored, so any button flips the toggle, whereas Unity acts only
            // on the left button.
            if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff) return;
            isOn = !isOn;
        }
    }
}
