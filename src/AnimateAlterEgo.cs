/*
 * Slows every animation state on this object to half speed once, at startup.
 */
using UnityEngine;

public class AnimateAlterEgo : MonoBehaviour 
{
	
	void Start () 
	{
		foreach (AnimationState state in gameObject.animation)
        {
            state.speed = 0.5f;
        }	
	}
}
