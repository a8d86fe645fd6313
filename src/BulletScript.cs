/*
 * Moves a bullet forward 70 units per second. Once it is within a squared distance of 10 of the
 * player, it clears application state and loads the main menu.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour 
{
	void Start () 
	{
	
	}

	void Update () 
	{
		transform.Translate(0.0f, 0.0f, 70.0f*Time.deltaTime);
		
		float dist = (gameObject.transform.position - GameObject.Find("Player").transform.position).sqrMagnitude;
		if (dist < 10.0f)
		{
			// Destroys this component only, not the bullet object.
			Object.Destroy(this);
			ApplicationManager.Clear();
			Application.LoadLevel("MainMenu");
		}
			
	}
}
