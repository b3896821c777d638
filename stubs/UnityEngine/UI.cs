// Part of the plain stand-in of the Unity engine: UnityEngine.UI widgets, EventSystems selection and UnityEvents (values only, nothing drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps the values that scripts set on UI widgets, on event-system selection and on UnityEvent
    /// listeners; nothing is drawn, no input is read and no selection events are sent.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>Runtime listeners only (no inspector-persisted calls exist here).</summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            if (call == null) throw new ArgumentNullException("call");
            m_Calls.Add(call);
        }

        /// <summary>Calls the listeners in the order they were added (a snapshot: changes during the call apply next time).</summary>
        public void Invoke()
        {
            UnityAction[] calls = m_Calls.ToArray();
            for (int i = 0; i < calls.Length; i++) calls[i]();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class EventSystem : MonoBehaviour
    {
        // Enabled systems, the most recently enabled first.
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        /// <summary>The most recently enabled EventSystem still enabled, or null.</summary>
        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
            // Unity logs an error and leaves the order alone when the value is not an enabled
            // EventSystem. This setter instead moves or inserts any non-null value at the front,
            // and it ignores null without a message.
            set
            {
                if (value == null) return;
                s_EventSystems.Remove(value);
                s_EventSystems.Insert(0, value);
            }
        }

        public GameObject firstSelectedGameObject { get; set; }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        public bool alreadySelecting { get { return m_SelectionGuard; } }

        private void OnEnable()
        {
            s_EventSystems.Remove(this);
            s_EventSystems.Insert(0, this);
        }

        private void OnDisable()
        {
            s_EventSystems.Remove(this);
        }

        // Stands in for the input module, which selects firstSelectedGameObject when it activates.
        private void Start()
        {
            if (m_CurrentSelected == null && firstSelectedGameObject != null)
                SetSelectedGameObject(firstSelectedGameObject);
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            // Only the field changes here. Unlike Unity, no deselect event goes to the old object
            // and no select event goes to the new one.
            m_SelectionGuard = true;
            m_CurrentSelected = selected;
            m_SelectionGuard = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public struct Navigation
    {
        [Flags]
        public enum Mode
        {
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }

        public static Navigation defaultNavigation
        {
            get
            {
                Navigation n = new Navigation();
                n.mode = Mode.Automatic;
                return n;
            }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>A struct: read it, change the copy, assign it back.</summary>
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;

        /// <summary>Makes this object the selection of EventSystem.current, if there is one.</summary>
        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }
    }

    public class Slider : Selectable
    {
        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private bool m_WholeNumbers;
        private float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            // Unity's Slider invokes onValueChanged when the clamped value changes. This stub has
            // no such event, so neither setter notifies anyone.
            set { m_MaxValue = value; Set(m_Value); }
        }

        /// <summary>Kept between minValue and maxValue (rounded when wholeNumbers).</summary>
        public virtual float value
        {
            get { return m_WholeNumbers ? (float)Math.Round(m_Value, MidpointRounding.ToEven) : m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float v = input;
            if (v < m_MinValue) v = m_MinValue;
            else if (v > m_MaxValue) v = m_MaxValue;
            if (m_WholeNumbers) v = (float)Math.Round(v, MidpointRounding.ToEven);
            m_Value = v;
        }
    }
}
