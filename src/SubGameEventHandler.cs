/*
 * Declares an event dispatcher type for sub-games; it adds nothing to EventDispatcher.
 */
using EventSystem;

public class SubGameEventHandler : EventDispatcher
{
}
