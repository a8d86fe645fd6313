/*
 * Runs a timed sequence in which this object turns about its z axis at a steadily growing speed.
 * Meanwhile the main camera narrows its field of view, and it and the player object wobble.
 * Explosions 0 to 13 go off at set points of a timer that advances 1.5 times faster than real
 * time. After the last one, a panel tint fades in before the "game" level loads.
 */
using UnityEngine;

public class Outro1_StationRotate : MonoBehaviour 
{
	protected float _timer;
	protected float _timeFxDelay;
	/// <summary>
	/// Marks which explosion ids have spawned. Update calls Explosion every frame past each
	/// threshold, and the flag turns the later calls into no-ops.
	/// </summary>
	protected bool[] _explosionFlags = new bool[14];
	protected float _explosionTime = 0.3f;
	
	protected float speed = 1.0f;
	
	
	void Start () 
	{
		foreach(AnimationState state in GameObject.Find("Body05k").animation)
		{
			state.speed = 2.4f;
		}
	}
	
	
	void Update ()
	{
		// Speed grows by one every 14 real seconds, reaching 1.3 after the 4.2 s before the level
		// loads.
		speed += Time.deltaTime / 14f;
		
		_timer += Time.deltaTime * 1.5f;
		
		gameObject.transform.Rotate(0,0,30 * Time.deltaTime * speed);
		
		// Field of view drops 12 degrees per real second, about 50 degrees over those 4.2 seconds.
		Camera.main.fov -= Time.deltaTime * 12;
		
		GameObject.Find("PlayerPrefab").transform.Rotate(Mathf.Cos(Time.time*10)/4, Mathf.Sin(Time.time*8)/4, 0);
		Camera.main.transform.Rotate(Mathf.Cos(Time.time*30)/6, Mathf.Sin(Time.time*15)/6, 0);
		
		
		if (_timer > _explosionTime)
		{
		   if(_timer > _explosionTime+1.0f ) 
		      Explosion(0,"100");
		   
		   if(_timer > _explosionTime+1.2f ) 
		      Explosion(1,"100");
		
		   if(_timer > _explosionTime+2.0f ) 
		      Explosion(2,"100");
		   
		   if(_timer > _explosionTime+2.4f ) 
		      Explosion(3,"100");
		      
		   if(_timer > _explosionTime+3.0f ) 
		      Explosion(4,"100");
		   
		   if(_timer > _explosionTime+3.2f ) 
		      Explosion(5,"100");
		      
		   if(_timer > _explosionTime+3.4f ) 
		      Explosion(6,"100");
		   
		   if(_timer > _explosionTime+3.6f ) 
		      Explosion(7,"100");
		   
		   if(_timer > _explosionTime+3.8f ) 
		      Explosion(8,"100");
		      
		   if(_timer > _explosionTime+4.0f ) 
		      Explosion(9,"100");
		   
		   if(_timer > _explosionTime+4.2f ) 
		      Explosion(10,"100");
		   
		   if(_timer > _explosionTime+4.4f ) 
		      Explosion(11,"100");
		   
		   if(_timer > _explosionTime+4.6f ) 
		      Explosion(12,"100");
		   
		   if(_timer > _explosionTime+4.8f ) 
		      Explosion(13,"100");
		}
		
		
		
		if (_timer > _explosionTime + 5.5f)
		{
		   GameObject.Find("TimeFxPanel").renderer.material.SetColor("_TintColor", new Color(1,1,1,_timeFxDelay));
		   // The tint alpha only reaches about 0.33, because loading at _timer 6.3 comes a third
		   // of a real second after the fade begins at 5.8.
		   _timeFxDelay += Time.deltaTime;
		}
		
		if (_timer > _explosionTime + 6.0f)
		{
		   Application.LoadLevel("game");
		   Destroy(this);
		}
	}
	
	protected void Explosion(int id, string size)
	{
		if (_explosionFlags[id] == true)
			return;
			
		if(id == 13)
		{
			OverDrawDecorator od = gameObject.AddComponent<OverDrawDecorator>();
		    od.OverDraw();
		}
			
		GameObject explosion = Instantiate(Resources.Load("Templates/Exploder" + size)) as GameObject;
		explosion.transform.parent = transform.FindChild("ExplosionPlaceHolder"+ id);
		explosion.transform.localPosition = Vector3.zero;
		_explosionFlags[id] = true;
	}
	
}
