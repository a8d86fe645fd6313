using UnityEngine;
using System;

/// <summary>
/// the manager of the state. This  manager is in charge to make {State} coexist and turn.
/// </summary>
public interface IStateManager
{
	/// <summary>
	///The current state.
	/// </summary>
    IState Current { get; }
	
	/// <summary>
	/// This method is called at each update and then call automaticaly the update of the current state.
	/// </summary>
    void Update();
	
	/// <summary>
	/// Changes the state.
	/// Create the new instance of the specified {State}
	/// </summary>
	/// <returns>The new existing state.</returns>
	/// <typeparam name="T">The type of the specified {State}</typeparam>
	IState Change<T>() where T : IState;
	
	/// <summary>
	/// Changes the state by giving the {System.Type} of the desired state.
	/// Create the new instance of the specified {State}
	/// </summary>
	/// <returns>The new existing state.</returns>
	/// <param name="type">The {Type} specified.</param>
	IState Change(System.Type type);
	/// <summary>
	/// Changes the current state by giving an existing IState.
	/// </summary>
	/// <returns>The new existing state.</returns>
	/// <param name="existingState">Existing state.</param>
    IState Change(IState existingState);
	
	/// <summary>
	/// destroy the current state
	/// </summary>
    void Destroy();
}
