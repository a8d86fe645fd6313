/*
 * Keeps listeners by event name and then by delegate, wrapping each delegate in its own Event.
 * DispatchEvent calls every wrapper for a name, passing this dispatcher as the sender and fresh
 * EventArgs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A generic event system that uses C# to its advantage. This system is able to dispatch events and add or remove event listeners globally (without the use of UnityMessage).
/// </summary>
namespace GenericEventSystem{
	public class Event {
	   public delegate void EventDelegate(object from, EventArgs args);
	   public event EventDelegate thisEvent;
	   public void call (object from, EventArgs args){
	      // Wrappers created by AddEventListener are subscribed right after creation, so thisEvent
	      // has a handler when called from here.
	      thisEvent(from, args);
	   }
	}

	public class EventDispatcher {
		protected Dictionary<string, Dictionary<Event.EventDelegate, Event>> _events = new Dictionary<string, Dictionary<Event.EventDelegate, Event>>();
		
		public EventDispatcher() {
			
		}
	    
		public void DispatchEvent(string eventName){
			if (_events.ContainsKey(eventName)){
				Dictionary<Event.EventDelegate, Event> events = _events[eventName];
				// Copying to an array lets listeners add or remove entries during dispatch without
				// breaking the loop.
				Event[] values = new Event[events.Count];
				
				events.Values.CopyTo(values, 0);
				
				foreach(Event s in values){
					s.call(this, new EventArgs());
				}
			}
			return;
		}
		
		public void AddEventListener(string eventName, Event.EventDelegate function){
			if (!_events.ContainsKey(eventName)){
				_events.Add(eventName, new Dictionary<Event.EventDelegate, Event>());
			}
			
			// Adding the same delegate twice under one name keeps only one entry.
			if (!_events[eventName].ContainsKey(function)){
				_events[eventName].Add(function, new Event());
				_events[eventName][function].thisEvent += new Event.EventDelegate(function.Invoke);
			}
		}
		
		public void RemoveEventListener(string eventName, Event.EventDelegate function){
			if (!_events.ContainsKey(eventName)) return;
			if (!_events[eventName].ContainsKey(function)) return;
			// Removal matches by delegate equality, that is the same target and method.
			_events[eventName].Remove(function);
		}
		
		public override string ToString() {
			string sTrace="\n";
			foreach ( string k in _events.Keys ) {
				sTrace+="  ["+k+"]\n";
				foreach(Event.EventDelegate m in _events[k].Keys){
					string methodName = m.Method.Name;
					string classname= m.Method.DeclaringType.Name;
					sTrace+="      "+classname+" . "+methodName+"()\n";
				}
			}
			return sTrace;
		}
	}
}
