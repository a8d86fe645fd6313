using UnityEngine;

public class SinMove : MonoBehaviour 
{
  protected Vector3 originalPos;
	
	// Use this for initialization
	void Start () {
		originalPos = gameObject.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () { 
	
	   transform.transform.localPosition = new Vector3(originalPos.x + Mathf.Sin(Time.time)/10, originalPos.y + Mathf.Cos(Time.time/10)/10, originalPos.z + Mathf.Cos(Time.time/10)/10);
	}
}
