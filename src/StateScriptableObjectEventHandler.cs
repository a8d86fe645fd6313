/*
 * Declares an event dispatcher type for state scriptable objects; it adds nothing to
 * EventDispatcher.
 */
using EventSystem;

public class StateScriptableObjectEventHandler : EventDispatcher
{
}
