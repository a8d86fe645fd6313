/*
 * Wraps one delegate-typed event so that its handlers can be raised through call.
 */
using System;

namespace EventSystem
{
    public class Event
    {
        public delegate void EventDelegate(object from, EventArgs args);
        public event EventDelegate thisEvent;
        /// <summary>
        /// Needs at least one subscriber: with none, thisEvent is null and invoking it throws
        /// NullReferenceException.
        /// </summary>
        public void call(object from, EventArgs args) {thisEvent(from, args);}
    }
}
