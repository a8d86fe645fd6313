/*
 * Base for logic-side Stateable elements, adding per-frame Update and Destroy hooks that do
 * nothing by default.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LogicElement : Stateable {		
	
    public LogicElement():base(){
    }
	
	override public void Initialize(){
		base.Initialize();	
	}
	
	public virtual void Update(){
	}
	
	public virtual void Destroy(){
	}
	
		
}
