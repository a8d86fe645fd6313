/*
 * Marks the owner of an XML script: ScriptDef.Instantiate takes it and Script.Parent keeps it.
 */
namespace XMLScript
{
	public interface IScriptable
	{
	}
}
