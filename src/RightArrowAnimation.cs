/*
 * Swings the object up to 5 units left and right of its start position, at about 1.6 cycles per
 * second.
 */
using UnityEngine;

public class RightArrowAnimation : MonoBehaviour {
	
	protected Vector3 _originalPosition;
	
	private void Start () {
		_originalPosition = gameObject.transform.localPosition;
	}
		
	private void Update () {
		gameObject.transform.localPosition = _originalPosition + (Vector3.right*Mathf.Sin(Time.time*10)*5);		
	}
}
