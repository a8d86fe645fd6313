using UnityEngine;

public class Intro_To_Intro2 : MonoBehaviour {
	
	protected float _timer;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		_timer += Time.deltaTime;
		
		if (_timer > 7.0f)
		  Application.LoadLevel("intro_2");
	
	}
}
