/*
 * A script that ScriptManager keeps and updates every frame.
 */
namespace XMLScript
{
	public interface IScript
	{
		void Update();
	}
}
