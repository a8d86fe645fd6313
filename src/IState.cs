using UnityEngine;

/// <summary>
///	A Process interface for any possible processus.
/// </summary>
public interface IState : IProcess
{
	/// <summary>
	/// The manager of the state. This  manager is in charge to make {State} coexist and turn.
	/// </summary>
	IStateManager StateManager { get; set; }
}
