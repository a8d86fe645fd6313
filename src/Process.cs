/*
 * Base process whose Initialize, Update and Destroy do nothing until overridden.
 */
using UnityEngine;

public class Process : IProcess {
	
	public Process() {
		
	}
	
	public virtual void Initialize() {
		
	}
	
	public virtual void Update() {
		
	}
	
	public virtual void Destroy() {
		
	}
}
