/*
 * Loads the named clip from Resources under GUI/Sounds/ and plays it once at the main camera's
 * position.
 */
using UnityEngine;

public class AudioManager : IService, IAudioManager {
	public AudioManager() {
		
	}
		
	public void Play(string fileName) {
		AudioClip Clip = Resources.Load("GUI/Sounds/"+fileName) as AudioClip;
		AudioSource.PlayClipAtPoint(Clip, Camera.main.transform.position);
	}
}
