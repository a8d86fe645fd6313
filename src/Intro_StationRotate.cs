/*
 * Spins the object about its Y axis at 10 degrees per second, then spawns fourteen explosion
 * templates at child markers between 13 and 18.8 seconds and loads the next scene at 20 seconds.
 */
using UnityEngine;
using System;
public class Intro_StationRotate : MonoBehaviour
{
	protected float _timer;
	/// <summary>
	/// One flag per marker index 0 to 13, set once its explosion has spawned.
	/// </summary>
	protected bool[] _explosionFlags = new bool[14];
	protected float _explosionTime = 12f;
	
	void Start()
	{			
		gameObject.AddComponent<OverDrawDecorator>();
	}
	
	void Update()
	{				
		_timer += Time.deltaTime;
		gameObject.transform.Rotate(0, 10*Time.deltaTime,0);	
		
		// Every threshold already passed is checked each frame, so a long frame can fire several;
		// the flags keep each to one spawn.
		if(_timer > _explosionTime)
		{
			if(_timer > _explosionTime+1f)
				Explosion(0, "10");
			if(_timer > _explosionTime+1.2f)
				Explosion(1, "10");
			if(_timer > _explosionTime+2f)
				Explosion(2, "10");
			if(_timer > _explosionTime+2.4f)
				Explosion(3, "10");
			if(_timer > _explosionTime+3f)
				Explosion(4, "10");
			
			if(_timer > _explosionTime+5f)
				Explosion(5, "100");
			if(_timer > _explosionTime+5.2f)
				Explosion(6, "100");	
			
			if(_timer > _explosionTime+5.4f)
				Explosion(7, "300");
			if(_timer > _explosionTime+5.8f)
				Explosion(8, "300");
			if(_timer > _explosionTime+6f)
				Explosion(9, "300");
			if(_timer > _explosionTime+6.2f)
				Explosion(10, "300");
			if(_timer > _explosionTime+6.4f)
				Explosion(11, "300");
			if(_timer > _explosionTime+6.6f)
				Explosion(12, "300");
			if(_timer > _explosionTime+6.8f)
				Explosion(13, "300");
		}
		
		if(_timer > _explosionTime+8f)
		{
			Application.LoadLevel("intro_3");
		}
	}
	
	    protected void Explosion(int id, string size)
    {
        if (_explosionFlags[id])
            return;

        // Equal integer bounds make Random.Range return 1, so the camera turns one degree on each
        // axis.
        Camera.main.transform.Rotate(UnityEngine.Random.Range(1, 1), UnityEngine.Random.Range(1, 1), UnityEngine.Random.Range(1, 1));
        GameObject explosion = Instantiate(Resources.Load("Templates/Exploder" + size)) as GameObject;
        // Parenting and zeroing localPosition puts the explosion on its marker, moving with the
        // station.
        explosion.transform.parent = transform.FindChild("ExplosionPlaceHolder" + id);
        explosion.transform.localPosition = Vector3.zero;
        _explosionFlags[id] = true;
    }
}
