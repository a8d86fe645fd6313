/*
 * Every 0.1 seconds, lowers the attached AudioSource's priority value by 4. Once the value is 9 or
 * below, it disables the source and destroys the object.
 */
using UnityEngine;

public class DepreorizeAudioSource : MonoBehaviour 
{
	private AudioSource src;
	
	public void Start () 
	{
		src = gameObject.GetComponent<AudioSource>();
		InvokeRepeating("Decrement", 0.0f, 0.1f);
	}
	
	public void Decrement ()
	{
		
		if (src.priority > 9)
		{
			src.priority -= 4;
			return;
		}
		src.enabled = false;
		Destroy(gameObject);
	}
}
