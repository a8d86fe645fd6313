using UnityEngine;

public class StationRotator : MonoBehaviour {
	
	protected float _speed;
	protected float _acceleration;
	protected float _timeFxDelay;
	
	// Use this for initialization
	void Start ()
	{
		
	}
}
