/*
 * Drives an ending scene each frame: it scrolls both cloud materials, spins the station and the
 * camera at ten degrees per second, and returns to the main menu when Return or Space is released.
 */
using UnityEngine;

public class AnimateEnd2 : MonoBehaviour 
{
	
	public Material CloudMaterials;
	public Material CloudMaterialsShadow;
	public GameObject Station;
	
	float _time;
	
	// Use this for initialization
	void Start () 
	{
		Station = GameObject.Find("Station");
	}
	
	// Update is called once per frame
	void Update () 
	{
		_time += Time.deltaTime;
		
		// The offset grows by one texture unit every 30 seconds, and both materials share it so
		// the shadow stays aligned with the clouds.
		CloudMaterials.mainTextureOffset = new Vector2(-_time/30.0f, 0);
		CloudMaterialsShadow.mainTextureOffset = new Vector2(-_time/30.0f, 0);
		
		
		Station.transform.Rotate(0.0f, Time.deltaTime*10.0f, 0.0f);
		
		Camera.main.transform.Rotate(0.0f,0.0f, Time.deltaTime*10.0f);
		
		
		if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space))
			Application.LoadLevel("MainMenu");
	}
}
