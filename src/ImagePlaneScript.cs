/*
 * Puts a texture on this object and shrinks it to a hundredth of its set scale, then eases it
 * back. It starts moving forward after one second and is destroyed after two.
 */
using UnityEngine;

public class ImagePlaneScript : MonoBehaviour 
{
	public Texture texture;
	protected float _time;
	protected Vector3 _scale = Vector2.one;
	
	public void Start () 
	{
		gameObject.renderer.material.mainTexture = texture;
		_scale = gameObject.transform.localScale;
		gameObject.transform.localScale = Vector3.one / 100;
	} 
	
	public void Update () 
	{
	   _time += Time.deltaTime;
	   if (_time > 1.0f)
	   {
	        gameObject.transform.Translate(0, 0, 5 * Time.deltaTime );
	   }
		
	   if (_time > 2.0f)
	   {
	   		Destroy(gameObject);
	   }
	   
	   // Each frame closes 10*deltaTime of the remaining gap, so growth slows as the scale nears
	   // the stored _scale.
	   gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, _scale, 10*Time.deltaTime);
	} 
}
