/*
 * Animates the main menu backdrop from time since start. The camera background brightens to a peak
 * at 4.5 seconds and then fades. After 3 seconds the camera eases back upright, except on the HELP
 * and INFO screens. After 4 seconds this object drifts and wobbles while SceneGO tilts toward a
 * fixed angle. Both cloud materials scroll the whole time.
 */
using UnityEngine;

public class AnimateMenuPlayer : MonoBehaviour 
{	
	public Material CloudMaterials;
	public Material CloudMaterialsShadow;
	
	float _time;
	
	void Start () 
	{		
		foreach (AnimationState state in gameObject.animation)
        {
            state.speed = 0.5f;
        }
	}
	
	void Update () 
	{
		
		_time += Time.deltaTime;
		
		// The peak is 0.9 at 4.5 seconds. For example, it is 0.4 at both 4.0 and 5.0, and it falls
		// below zero after 5.4 seconds.
		float ratio = 0.9f-Mathf.Abs(4.5f - _time);
		
		Camera.main.backgroundColor = new Color(ratio,ratio*1.1f, ratio*1.4f);
		
		if (_time > 3.0f)
		if (MainMenuScript.STATE != "HELP" && MainMenuScript.STATE != "INFO")
			Camera.main.transform.rotation = 
				Quaternion.Lerp(Camera.main.transform.rotation, 
				                Quaternion.Euler(0.0f,0.0f,0.0f),
				                1.5f*Time.deltaTime);
		
		if (_time > 4.0f)
		{
			gameObject.transform.Rotate(Mathf.Sin(Time.time)*Time.deltaTime*12.0f,
                                   Mathf.Cos(Time.time/1.0f)*Time.deltaTime*12.0f,
                                   Mathf.Cos(Time.time*4.0f)*Time.deltaTime*2.0f);
		
			
			
			gameObject.transform.Translate(Mathf.Sin(Time.time)*Time.deltaTime/50.0f,
			                               Time.deltaTime/60.0f,
		                                	Mathf.Cos(Time.time/10.0f)*Time.deltaTime/90.0f);
			
			// The slerp factor grows with _time, so SceneGO closes in faster the longer the menu
			// runs.
			GameObject.Find("SceneGO").transform.localRotation = 
				Quaternion.Slerp(GameObject.Find("SceneGO").transform.localRotation, 
				                Quaternion.Euler(-16.537f,0.0f,0.0f),
				                 _time/1000.0f);
		}
		
		
		CloudMaterials.mainTextureOffset = new Vector2(-_time/30.0f, 0);
		CloudMaterialsShadow.mainTextureOffset = new Vector2(-_time/30.0f, 0);
	}
}
