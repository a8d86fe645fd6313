/*
 * Per-frame service that queues scripts, clears them and applies text aliases.
 */
namespace XMLScript
{
	public interface IScriptManager : IProcess, IService
	{
		IScript AddScript(IScript script);
		IScript RemoveScript(IScript script);
		void ClearAll();
		void ApplyAliases(ref string text);
	}
}
