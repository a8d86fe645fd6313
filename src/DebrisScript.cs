/*
 * Tumbles and drifts a debris piece slowly. Each instance starts at a random time from 0 to 499,
 * so the pieces do not spin in step.
 */
using UnityEngine;

public class DebrisScript : MonoBehaviour 
{
	protected float time;
	
	void Start () 
	{
		time = Random.Range(0,500);
	}
	
	void Update () 
	{	
		time += Time.deltaTime;
		
		gameObject.transform.Rotate(Mathf.Cos(time/2.0f), 
		                           	Mathf.Cos(time/6.0f), 
		                            Mathf.Sin(time/3.0f));
		
		gameObject.transform.Translate(0.02f*Time.deltaTime, 
		                               0.01f*Time.deltaTime, 
		                               0.05f*Time.deltaTime);
	}
}
