using UnityEngine;

public class MusicLoop : MonoBehaviour {
	 
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
