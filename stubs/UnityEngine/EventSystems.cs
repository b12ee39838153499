// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces, PointerEventData, EventTrigger,
// and ExecuteEvents.Execute, which delivers one pointer event to the active and enabled handlers on a
// GameObject, as Unity's event system does.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    /// <summary>
    /// Carries no data here, unlike Unity's PointerEventData, which holds the pointer's position,
    /// button, press state and more and is built from an EventSystem.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
    }

    /// <summary>
    /// Lists only the five pointer events; Unity's EventTriggerType also has drag, drop, scroll,
    /// selection, move, submit and cancel entries, which EventTrigger here neither lists nor
    /// handles.
    /// </summary>
    public enum EventTriggerType
    {
        PointerEnter,
        PointerExit,
        PointerDown,
        PointerUp,
        PointerClick
    }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public List<Entry> triggers = new List<Entry>();

        /// <summary>
        /// A plain list of actions with only AddListener and Invoke, where Unity uses a
        /// UnityEvent&lt;BaseEventData&gt; that also supports removing listeners.
        /// </summary>
        public class TriggerEvent
        {
            private readonly List<Action<BaseEventData>> listeners = new List<Action<BaseEventData>>();

            public void AddListener(Action<BaseEventData> listener)
            {
                listeners.Add(listener);
            }

            public void Invoke(BaseEventData eventData)
            {
                foreach (Action<BaseEventData> listener in listeners.ToArray())
                    listener(eventData);
            }
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        private void Raise(EventTriggerType type, BaseEventData eventData)
        {
            if (triggers == null)
                return;

            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == type)
                    entry.callback.Invoke(eventData);
            }
        }

        public void OnPointerClick(PointerEventData eventData) => Raise(EventTriggerType.PointerClick, eventData);
        public void OnPointerDown(PointerEventData eventData) => Raise(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Raise(EventTriggerType.PointerUp, eventData);
        public void OnPointerEnter(PointerEventData eventData) => Raise(EventTriggerType.PointerEnter, eventData);
        public void OnPointerExit(PointerEventData eventData) => Raise(EventTriggerType.PointerExit, eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler => (handler, data) => handler.OnPointerClick((PointerEventData)data);
        public static EventFunction<IPointerDownHandler> pointerDownHandler => (handler, data) => handler.OnPointerDown((PointerEventData)data);
        public static EventFunction<IPointerUpHandler> pointerUpHandler => (handler, data) => handler.OnPointerUp((PointerEventData)data);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler => (handler, data) => handler.OnPointerEnter((PointerEventData)data);
        public static EventFunction<IPointerExitHandler> pointerExitHandler => (handler, data) => handler.OnPointerExit((PointerEventData)data);

        /// <summary>
        /// Returns whether a handler took the event; an exception in a handler is logged.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
                return false;

            bool handled = false;

            foreach (Component component in target.Components.ToArray())
            {
                if (!(component is T handler))
                    continue;

                if (component is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                    continue;

                handled = true;
                PlayerLoop.Run(() => functor(handler, eventData));
            }

            return handled;
        }
    }
}
