/*
 * Service contract attaching or detaching a listener's handler, named as text, to a dispatcher's
 * named event.
 */
using UnityEngine;

public interface IEventManager : IService
{
	void AddEventListener(object dispatcher, string eventName, object listener, string HandlerName);
	void RemoveEventListener(object dispatcher, string eventName, object listener, string HandlerName);
	bool ReadEvent(object dispatcher, string eventName);
	string WriteEvent(object dispatcher, string eventName);
}
