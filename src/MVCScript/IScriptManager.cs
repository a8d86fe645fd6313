/*
 * Service contract for subscribing script event handlers to their dispatchers' events.
 */
namespace MVCScript
{
	public interface IScriptManager : IService
	{
		void AddScriptEventListener(ScriptEvent scriptEvent);
	}
}
