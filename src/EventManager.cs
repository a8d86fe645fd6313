/*
 * Offers two separate ways to signal events. The first subscribes a listener method, found by name
 * through reflection, to a named C# event on a dispatcher. The second is a per-dispatcher buffer
 * of event names: WriteEvent posts a name and ReadEvent consumes it once.
 */
using UnityEngine;

using System;
using System.Reflection;
using System.Collections.Generic;

public class EventManager : IService, IEventManager {
	
	public delegate void StandardEvent(object sender, EventArgs args);
	public static string SERVICE_NAME = "EventManager";
	
	protected Dictionary<object, List<string>> _eventIObuffer = new Dictionary<object, List<string>> ();
	
	public EventManager(){
		
	}
	
	public void AddEventListener(object dispatcher, string eventName, object listener, string HandlerName){
		EventInfo eInfo = dispatcher.GetType().GetEvent(eventName);
		// Falls back only one level, to the direct base type.
		if (eInfo == null) eInfo = dispatcher.GetType().BaseType.GetEvent(eventName);
		try{
	 		// The handler may be private, but its signature must fit the event's handler type.
	 		// Otherwise CreateDelegate throws and the failure is only logged.
	 		MethodInfo methodInfo = listener.GetType().GetMethod(HandlerName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Delegate del = Delegate.CreateDelegate(eInfo.EventHandlerType, listener, methodInfo);
			eInfo.AddEventHandler(dispatcher, del);
		} catch (Exception) {
			Debug.Log("Errore event subscribtion-"+dispatcher+":"+eventName+" | "+listener+" "+HandlerName);
		}
	}
	
	public void RemoveEventListener(object dispatcher, string eventName, object listener, string HandlerName){
		EventInfo eInfo = dispatcher.GetType().GetEvent(eventName);
		if (eInfo == null) eInfo = dispatcher.GetType().BaseType.GetEvent(eventName);
		try{
	 		MethodInfo methodInfo = listener.GetType().GetMethod(HandlerName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A newly built delegate still removes the added one, because delegates compare equal
			// when their target and method match.
			Delegate del = Delegate.CreateDelegate(eInfo.EventHandlerType, listener, methodInfo);
			eInfo.RemoveEventHandler(dispatcher, del);
		} catch (Exception) {
			Debug.Log("Errore event subscribtion-"+dispatcher+":"+eventName+" | "+listener+" "+HandlerName);
		}
	}
	
	/// <summary>
	/// Each written name can be read only once. For example, WriteEvent twice and then ReadEvent
	/// twice returns true and then false, since duplicates are not buffered.
	/// </summary>
	public bool ReadEvent(object dispatcher, string eventName) {
		if (dispatcher==null) {
			Debug.LogError(" '"+eventName+"' event of null dispatcher: "+dispatcher);
			return false;
		}
		if (!_eventIObuffer.ContainsKey(dispatcher)) return false;
		if (!_eventIObuffer[dispatcher].Contains(eventName)) return false;
		_eventIObuffer[dispatcher].Remove(eventName);
		
		return true;
	}
	
	public string WriteEvent(object dispatcher, string eventName) {
		if (!_eventIObuffer.ContainsKey(dispatcher)) _eventIObuffer[dispatcher] = new List<string>();
		if (!_eventIObuffer[dispatcher].Contains(eventName)) _eventIObuffer[dispatcher].Add(eventName);
		return string.Empty;
	}
	public string Test(object inStr) {
		
		Debug.LogWarning("---->"+inStr);
		return string.Empty+inStr;
	}
}
