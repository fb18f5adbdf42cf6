// Stand-in for Unity's UI, events and event-system types (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): data holders with the members the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners, plus the one persistent call that a prefab file names (target and method).</summary>
    public abstract class UnityEventBase
    {
        internal Object persistentTarget;
        internal string persistentMethod;

        protected void invokePersistent(object[] args)
        {
            if (persistentTarget != null)
            {
                persistentTarget.GetType().GetMethod(persistentMethod).Invoke(persistentTarget, args);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            invokePersistent(new object[0]);
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            invokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        /// <summary>
        /// Unclamped in this stub; Unity's Image clamps fillAmount to the range 0 to 1.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>At most one toggle of a group is on; its toggles are found under the group's object.</summary>
    public class ToggleGroup : Behaviour
    {
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public ToggleGroup group;
        [SerializeField]
        private bool m_IsOn;

        /// <summary>A change calls the onValueChanged listeners.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // A grouped toggle can always be switched off here; Unity keeps a group's last on
                // toggle on unless the group allows switch-off.
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    if (value && group != null)
                    {
                        turnOffOthers(group.transform);
                    }
                    onValueChanged.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Unity's ToggleGroup instead tracks the toggles that name it as their group, wherever
        /// they sit in the scene.
        /// </summary>
        private void turnOffOthers(Transform parent)
        {
            foreach (Transform child in parent)
            {
                Toggle other = child.GetComponent<Toggle>();
                if (other != null && other != this && other.group == group)
                {
                    other.isOn = false;
                }
                turnOffOthers(child);
            }
        }
    }
}
