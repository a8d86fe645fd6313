/*
 * Keeps listeners for each event name. Each listener is keyed by its delegate and wrapped in an
 * Event, and the delegate is appended to that wrapper's thisEvent. DispatchEvent copies the
 * wrappers into an array before calling them, so a handler can add or remove listeners without
 * breaking the loop. Adding the same delegate again changes nothing. Removing a delegate drops its
 * wrapper.
 */
using System;
using System.Collections.Generic;

namespace EventSystem
{
    /// <summary>
    /// A simple EventDispatcher class (seen in Flash) to be used in our 
    /// ported code.
    /// </summary>
    public class EventDispatcher
    {
        /// <summary>
        /// The outer key is the event name and the inner key is the delegate. Delegates for the
        /// same method on the same target compare equal, so a newly created delegate still finds
        /// the existing entry for removal.
        /// </summary>
        protected Dictionary<string, Dictionary<Event.EventDelegate, Event>> _events = new Dictionary<string, Dictionary<Event.EventDelegate, Event>>();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EventDispatcher()
        {
        }

        /// <summary>
        /// Calls any events associated with the given event.
        /// 
        /// Makes a copy of the dictionary to store a copy of the events,
        /// to prevent issues with delete events
        /// </summary>
        /// <param name="eventName">Event name.</param>
        public void DispatchEvent(string eventName)
        {
            // A name with no registered listeners dispatches nothing.
            if (_events.ContainsKey(eventName))
            {
                Dictionary<Event.EventDelegate, Event> eventHandlers = _events[eventName];
                // The snapshot means a listener that is removed by an earlier handler during this
                // dispatch is still called this time.
                Event[] events = new Event[eventHandlers.Count];
                eventHandlers.Values.CopyTo(events, 0);

                foreach (Event e in events)
                {
                    // The dispatcher is passed as the sender, and each listener gets a new, empty
                    // EventArgs.
                    e.call(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// AddEventListener for EventDispatcher
        /// </summary>
        /// <param name="eventName">name of our event</param>
        /// <param name="function">function pointer to reference to</param>
        public void AddEventListener(string eventName, Event.EventDelegate function)
        {
            if (!_events.ContainsKey(eventName))
            {
                _events.Add(eventName, new Dictionary<Event.EventDelegate, Event>());
            }

            // A second add of the same delegate finds its wrapper and adds nothing.
            if (!_events[eventName].ContainsKey(function))
            {
                _events[eventName].Add(function, new Event());
                _events[eventName][function].thisEvent += function;
            }
        }


        /// <summary>
        /// Replaces the name's whole inner dictionary, so every earlier listener for that name is
        /// dropped. The indexer assignment also creates the name if it was never registered.
        /// </summary>
        public void AddThisEventListenerAndDeleteOthers(string eventName, Event.EventDelegate function)
        {
            _events[eventName] = new Dictionary<Event.EventDelegate, Event>();
            if (!_events[eventName].ContainsKey(function))
            {
                _events[eventName].Add(function, new Event());
            }

            _events[eventName][function].thisEvent += function;
        }

        /// <summary>
        /// Removes an event listener.
        /// </summary>
        /// <param name="eventName">Event name.</param>
        /// <param name="function">Function.</param>
        public void RemoveEventListener(string eventName, Event.EventDelegate function)
        {
            if (!_events.ContainsKey(eventName)) { return; }
            if (!_events[eventName].ContainsKey(function)) { return; }

            _events[eventName].Remove(function);
        }

        /// <summary>
        /// Converts a event dictionary to a string
        /// </summary>
        /// <returns>Returns a string of all event names</returns>
        public override string ToString()
        {
            string str = "\n";

            foreach (string s in _events.Keys)
            {
                str += "  [" + s + "]\n";

                // Each delegate is listed once, even if it was added several times.
                foreach (Event.EventDelegate func in _events[s].Keys)
                {
                    string methodName = func.Method.Name;
                    string parentName = func.Method.DeclaringType.Name;
                    str += "      " + parentName + " . " + methodName + "()\n";
                }
            }

            return str;
        }
    }
}
