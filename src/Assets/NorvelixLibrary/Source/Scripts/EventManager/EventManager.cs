/*
 * Keeps a list of callbacks for each event type and calls them when that event is posted.
 * Listeners are added and removed by delegate equality. PostNotification iterates over a copy, so
 * callbacks may add or remove listeners while an event is being delivered. Callbacks whose Unity
 * object target was destroyed are dropped as they are met. RemoveAllExceptEvent clears every event
 * type except one.
 */
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary.EnumList;

namespace NorvelixLibrary.EventManager
{
    public delegate void OnEvent(EVENT_TYPE eventType, Component sender, object param = null);

    public class EventManager : MonoBehaviour
    {
        private Dictionary<EVENT_TYPE, List<OnEvent>> listeners = new Dictionary<EVENT_TYPE, List<OnEvent>>();

        public void AddListener(EVENT_TYPE eventType, OnEvent listener)
        {
            List<OnEvent> listenList;
            if (!listeners.TryGetValue(eventType, out listenList))
            {
                listenList = new List<OnEvent>();
                listeners.Add(eventType, listenList);
            }
            // The same delegate added twice is called twice, and each RemoveListener takes out one
            // occurrence.
            listenList.Add(listener);
        }

        public void RemoveListener(EVENT_TYPE eventType, OnEvent listener)
        {
            List<OnEvent> listenList;
            if (listeners.TryGetValue(eventType, out listenList))
            {
                listenList.Remove(listener);
            }
        }

        public void PostNotification(EVENT_TYPE eventType, Component sender, object param = null)
        {
            List<OnEvent> listenList;
            if (!listeners.TryGetValue(eventType, out listenList))
            {
                return;
            }
            foreach (OnEvent listener in listenList.ToArray())
            {
                // Unity's overloaded == makes a destroyed object equal null while the is check
                // still sees a UnityEngine.Object, so the two together single out destroyed
                // targets. Static or plain C# targets are kept.
                Object target = listener.Target as Object;
                if (listener.Target is Object && target == null)
                {
                    listenList.Remove(listener);
                    continue;
                }
                listener(eventType, sender, param);
            }
        }

        public void RemoveAllExceptEvent(EVENT_TYPE keepEventType)
        {
            foreach (EVENT_TYPE eventType in new List<EVENT_TYPE>(listeners.Keys))
            {
                if (eventType != keepEventType)
                {
                    listeners.Remove(eventType);
                }
            }
        }
    }
}
