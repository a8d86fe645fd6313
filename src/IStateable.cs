using UnityEngine;

/// <summary>
/// A class available for any {Process} to be stateable. This class will handle behaviour of the object using {State}s 
/// </summary>
public interface IStateable
{
	/// <summary>
	/// attribute for the state manager of an {IStateable}.
	/// </summary>
	IStateManager StateManager { get; set; }
}
