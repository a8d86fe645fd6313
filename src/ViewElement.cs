/*
 * View with a LogicElement; assigning Logic triggers ProcessLogicElement so that subclasses can
 * react.
 */
using UnityEngine;

public class ViewElement : Stateable {
	
	protected LogicElement _logic;
	
	public ViewElement() {
	}
	
	public LogicElement Logic {
		get {
			return _logic; }
		set {
			// The value is stored before the hook runs, so overrides can read Logic.
			_logic = value; ProcessLogicElement(); }
	}
	
	protected virtual void ProcessLogicElement() {
		
	}
	
	public virtual void Update() {
		
	}
	
	public virtual void Destroy() {
		
	}
}
