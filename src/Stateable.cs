/*
 * Base for objects driven by states: Initialize makes sure a state manager exists, creating a
 * fresh StateManager only when none was assigned beforehand.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// A class available for any {Process} to be stateable. This class will handle behaviour of the object using {State}s 
/// </summary>
public class Stateable : IStateable
{
	protected IStateManager _stateManager;
	/// <summary>
	/// Excluded from XML serialization, so after loading it stays null until Initialize creates
	/// one.
	/// </summary>
	[XmlIgnore]
	public IStateManager StateManager
	{
		get { return _stateManager;}
		set { _stateManager = value;}
	}
	public Stateable () {}
	/// <summary>
	/// Inits the instance of the state manager if exist. or create a new one.
	/// </summary>
    public virtual void Initialize()
    {
        CreateStateManager();
    }
    public void CreateStateManager()
    {
        if (this.StateManager == null)
        {
            this.StateManager = new StateManager();
        }
    }
}
