/*
 * SoundManager's playing part: k-clip i sounds once its timer kt[i] has run full, from a source
 * made of the AudioClipSrc template that DepreorizeAudioSource fades out and removes.
 */
using UnityEngine;

public partial class SoundManager
{
	public static void Play(int i)
	{
		if (kt[i] < 1.0f)
			return;
		kt[i] = 0;

		GameObject source = (GameObject)Instantiate(AudioSourcePrefab);
		source.AddComponent<DepreorizeAudioSource>();
		AudioSource.PlayClipAtPoint(clips[i], source.transform.position);
	}
}
