using UnityEngine;

public class TimeParticlesSctript : MonoBehaviour 
{
	 protected Vector3 originalPos;
	
	// Use this for initialization
	void Start () {
	    originalPos = gameObject.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () { 
	    transform.transform.localPosition = new Vector3(originalPos.x + Mathf.Sin(Time.time / 5) * 600, originalPos.y, originalPos.z);
	}
}
