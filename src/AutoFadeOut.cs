/*
 * Waits one second, then shrinks the object by four units per frame and destroys it once its x
 * scale drops below zero.
 */
using UnityEngine;

public class AutoFadeOut : MonoBehaviour {
	
	protected float _timer=0;
	
	private void Start () {		
	}
	
	private void Update () {		
		_timer+=Time.deltaTime;
		if(_timer<1)return;
		gameObject.transform.localScale -= Vector3.one*4;
		if(gameObject.transform.localScale.x<0)Destroy(gameObject);
	}
}
