/*
 * Lets senders dispatch a named event with data to every handler registered under that name, as
 * GameCenterManager's static Dispatcher does with sign-in results.
 */
using System.Collections.Generic;

namespace UnionAssets.FLE {
    /// <summary>
    /// Keeps listeners by event name and calls each of them, in the order added, when that event is dispatched.
    /// </summary>
    public class EventDispatcherBase {
        private Dictionary<string, List<DataEventHandlerFunction>> listeners = new Dictionary<string, List<DataEventHandlerFunction>>();

        public void addEventListener(string eventName, DataEventHandlerFunction handler) {
            if (!listeners.ContainsKey(eventName)) {
                listeners[eventName] = new List<DataEventHandlerFunction>();
            }
            listeners[eventName].Add(handler);
        }

        public void removeEventListener(string eventName, DataEventHandlerFunction handler) {
            // An unregistered name does nothing, and only one occurrence of a handler added twice
            // is removed.
            listeners.GetValueOrDefault(eventName)?.Remove(handler);
        }

        public void dispatch(string eventName, object data) {
            List<DataEventHandlerFunction> handlers;
            if (listeners.TryGetValue(eventName, out handlers)) {
                // Walks a copy, so handlers may add or remove listeners during dispatch; each call
                // receives a fresh CEvent.
                foreach (DataEventHandlerFunction handler in handlers.ToArray()) {
                    handler(new CEvent { name = eventName, data = data });
                }
            }
        }
    }
}
