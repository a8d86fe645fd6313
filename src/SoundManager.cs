/*
 * Loads the sound clips once into static arrays and starts five timers that call k1 to k5 every
 * 0.4 seconds. Each frame it advances a per-clip phase at a rate set by the static Speed.
 */
using UnityEngine;

public partial class SoundManager : MonoBehaviour 
{
	private float st = 1.0f;
		
	protected static float[] kt = new float[15];
	
	public static float Speed;
	
	private static AudioClip[] clips;
	
	private static GameObject AudioSourcePrefab;
	
	public static void Initialize()
	{
		// Guarded by clips, so only the first call loads. clips has 15 slots, but only 0 to 12 are
		// filled.
		if(clips != null)
		  return;
		
		AudioSourcePrefab =  Resources.Load("Templates/AudioClipSrc") as GameObject;  
		
		clips = new AudioClip[15];
		
		for(int i = 0; i < 13; i++)
		{
			
			clips[i] = Resources.Load("Sounds/k" + i) as AudioClip;
			kt[i] = (i%3) / 3.0f;
		}
		
		
	}
	
	
	
	// Use this for initialization
	public void Start () 
	{
		Initialize();
		
		InvokeRepeating("k1",0.0f,0.4f);
		InvokeRepeating("k2",0.4f,0.4f);
		InvokeRepeating("k3",0.8f,0.4f);
		InvokeRepeating("k4",0.12f,0.4f);
		InvokeRepeating("k5",0.16f,0.4f);
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// Example: Speed 3 gives linearSpeed 4 and st 2.5, so each phase grows by deltaTime/5.
		int linearSpeed = (int)(Mathf.Abs(Speed) + 1);
		st = 5.0f / Mathf.Sqrt(linearSpeed);
		
		
	    float time = Time.deltaTime / (st*2);
		for(int i = 0; i < 13; i++)
		{
			kt[i] = kt[i] + time;
		}
	}
	
	
	public void k1()
	{
		Play(1);
	}
	
	public void k2()
	{
		Play(2);
	}
	
	public void k3()
	{
		Play(3);
	}
	
	public void k4()
	{
		Play(4);
	}
	
	public void k5()
	{
		Play(5);
	}

}
