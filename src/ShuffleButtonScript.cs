/*
 * Standard button whose rollover and rollout scaling is switched off by empty overrides.
 */
using UnityEngine;

public class ShuffleButtonScript : StandardButtonScript {
		
	public int index=1;
	
	public override void Start () {
		base.Start();
	}
	
	public override void OnRollOver() {
	}

	public override void OnRollOut() {
	}	
	
}
