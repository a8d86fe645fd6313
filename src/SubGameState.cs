/*
 * Declares a state type that derives from StateScriptableObjectState and adds no members.
 */
using XMLScript;

public class SubGameState : StateScriptableObjectState
{
}
