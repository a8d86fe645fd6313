/*
 * Service contract for playing a sound given by its file name.
 */
using UnityEngine;

public interface IAudioManager : IService
{
	void Play(string fileName);
}
