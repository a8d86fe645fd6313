/*
 * On entering this state, logs the parent's definition ID and destroys the scene GameObject with
 * that name, if one exists.
 */
using UnityEngine;

public class StateItemDeleted : StateScriptableObjectState {

	public override void Initialize()
	{
		base.Initialize();	
		Debug.LogWarning("STATEDELETED " + Parent.Def.ID);
		
		GameObject go = GameObject.Find(Parent.Def.ID);
		
		if(go != null) {
			GameObject.Destroy(go);
		}
	}
}
