/*
 * Spins the object every frame at 4, 5 and 2 degrees per second on x, y and z.
 */
using UnityEngine;

public class AutoRotate : MVCScript.ScriptInstance {
	public Vector3 angle = new Vector3(0,0,0);
	private void Start () {
		
	}
		
	private void Update () {
		gameObject.transform.Rotate(Time.deltaTime*4,Time.deltaTime*5,Time.deltaTime*2);
	}
}
