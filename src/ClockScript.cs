using UnityEngine;

public class ClockScript : MonoBehaviour {

	protected GameObject _hours;
	protected GameObject _minutes;
	protected GameObject _seconds;
	protected float  _speed = 0.01f;
	
	public float _sign = 1.0f;
	
	public void Start ()
	{
		// Setting the arrow references
		_hours = transform.FindChild("Clock_ArrH").gameObject;
		_minutes = transform.FindChild("Clock_ArrM").gameObject;
		_seconds = transform.FindChild("Clock_ArrS").gameObject;
		
		// Makin' the arrows spin, and spin: AND SPIN
		InvokeRepeating("UpdateSeconds", 0.0f, 0.2f*_speed);
		InvokeRepeating("UpdateMinutes", 0.0f, 12.0f*_speed);
		InvokeRepeating("UpdateHours", 0.0f, 144.0f*_speed);
	}
	
	// Makes the seconds' arrow spin
	public void UpdateSeconds ()
	{
		_seconds.transform.Rotate(0.0f, 0.0f, 3.0f*_sign);
	}
	
	
	// Makes the minute's arrow spin
	public void UpdateMinutes ()
	{
		_minutes.transform.Rotate(0.0f, 0.0f, 3.0f*_sign);
	}
	
	
	// Makes the hour's arrow spin
	public void UpdateHours ()
	{
		_hours.transform.Rotate(0.0f, 0.0f, 3.0f*_sign);
	}
	
	public void Update ()
	{
		
	}
}
