/*
 * Lets a dispatcher report whether a script event is already bound.
 */
namespace MVCScript
{
	public interface IScriptable
	{
		bool IsEventProcessed(ScriptEvent scriptEvent);
	}
}
