/*
 * Tints this object's renderer material once at startup with the public color, which defaults to
 * black.
 */
using UnityEngine;

public class TextMeshColor : MonoBehaviour {
	
	public Color color = Color.black;
	private void Start () {
		gameObject.renderer.material.color = color;
	}
		
	private void Update () {		
		
	}
}
