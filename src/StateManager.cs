/*
 * Holds at most one current state and forwards each Update to it. Every Change overload follows
 * the same order: destroy the old state, install the new one, give it this manager, then
 * Initialize it and return it; Destroy tears down the current state and leaves none.
 */
using UnityEngine;
using System;

/// <summary>
/// the manager of the state. This  manager is in charge to make {State} coexist and turn.
/// </summary>
public class StateManager : IStateManager
{
    protected IState _currentState;
    public StateManager()
    {
    }
	/// <summary>
	///The current state.
	/// </summary>
    public IState Current
    {
        get { return _currentState; }
    }
	/// <summary>
	/// This method is called at each update and then call automaticaly the update of the current state.
	/// </summary>
    public void Update()
    {
        // With no current state Update does nothing, which covers the time before the first Change
        // and after Destroy.
        if (_currentState == null)
            return;
        _currentState.Update();
    }
	
	/// <summary>
	/// Changes the state.
	/// Create the new instance of the specified {State}
	/// </summary>
	/// <returns>The new existing state.</returns>
	/// <typeparam name="T">The type of the specified {State}</typeparam>
    public IState Change<T>() where 
		T: IState
		{
			// Destroy the last state
			if (_currentState != null)
				_currentState.Destroy();
			
			// Create new state
			_currentState = (IState)Activator.CreateInstance (typeof(T));
			// The manager is set before Initialize so the new state can already reach it there.
			_currentState.StateManager = this;
			_currentState.Initialize();
			
			// Send back the the state
			return _currentState;
		}
	/// <summary>
	/// Changes the state by giving the {System.Type} of the desired state.
	/// Create the new instance of the specified {State}
	/// </summary>
	/// <returns>The new existing state.</returns>
	/// <param name="type">The {Type} specified.</param>
	public IState Change(System.Type type)
	{
		// A null type throws here before the current state is destroyed, so a failed lookup leaves
		// the old state running.
		if(type == null)throw new ApplicationException("Can't find Type of state");
		// Destroy the last state
		if (_currentState != null)
			_currentState.Destroy();
		
		// Create new state
		_currentState = (IState)Activator.CreateInstance (type);
		_currentState.StateManager = this;
		_currentState.Initialize();
		
		// Send back the the state
		return _currentState;
	}

	/// <summary>
	/// Changes the current state by giving an existing IState.
	/// </summary>
	/// <returns>The new existing state.</returns>
	/// <param name="existingState">Existing state.</param>
	public IState Change(IState existingState)
	{
		// Destroy the last state
		if (_currentState != null)
			_currentState.Destroy();
		
		// set the existent state
		_currentState = existingState;
		// Passing the current state again destroys it and then initializes the same object, so
		// Initialize must cope with running after Destroy.
		_currentState.StateManager = this;
		_currentState.Initialize();
		
		// Send back the the state
		return _currentState;
	}
	
	/// <summary>
	/// destroy the current state
	/// </summary>
    public void Destroy()
    {
        if (_currentState != null)
        {
            _currentState.Destroy();
        }
        _currentState = null;
    }
}
