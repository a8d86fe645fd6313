/*
 * Base implementation of IState with empty Initialize, Update and Destroy hooks for subclasses to
 * override, plus a settable reference to the manager that runs it. StateManager assigns that
 * reference before calling Initialize, so an override can already use it.
 */
using UnityEngine;

/// <summary>
///	A Process interface for any possible processus.
/// </summary>
public class State: IProcess, IState
{
    protected IStateManager _stateManager;
	
    public State()
    {
		
    }
	/// <summary>
	/// The manager of the state. This  manager is in charge to make {State} coexist and turn.
	/// </summary>
    public IStateManager StateManager
    {
		
		get { return _stateManager; }
		set { _stateManager = value; }
    }
	
	/// <summary>
	/// The method Initialize is here to init the {State}
	/// </summary>
    public virtual void Initialize()
    {
		
    }
	
	/// <summary>
	/// The method Update need to be heritaged and called in {Stateable.Update} in oder to allo the state to be reupdated.
	/// </summary>
    public virtual void Update()
    {
    }
	
	/// <summary>
	/// The method Destroy in used by {StateManager} when we change the state. So you can use for what it has been created for one usage.
	/// </summary>
    public virtual void Destroy()
    {
    }
}
