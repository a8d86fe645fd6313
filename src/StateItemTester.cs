/*
 * Test state that logs at error level when it starts and on every update.
 */
using UnityEngine;

public class StateItemTester : StateScriptableObjectState
{
	public override void Initialize()
	{
		base.Initialize();
		Debug.LogError("START STATE!");
	}
	
	public override void Update()
	{
		base.Update();
		Debug.LogError("UPDATE STATE!");
	}
}
