/*
 * Caps the player's travel speed as the player nears this character, in whichever room state the
 * character's definition names. Update reads that state ID from AdventureLogic on first use.
 */
using UnityEngine;

public class AnimateSpock : MonoBehaviour 
{
	protected bool _dialogueFlag;
	protected string activeOnParentString = string.Empty;
	
	void Update () 
	{			
		// The lookup repeats each frame until it returns a non-empty value, which is then kept.
		if (string.IsNullOrEmpty(activeOnParentString))
			activeOnParentString = 
				AdventureLogic.Self.Def.ByID[gameObject.name].ActiveOnParentStateString;
		
		
		if (State_SpaceToTime.currentStateID == activeOnParentString)
			if (Input.GetKey(KeyCode.RightArrow))
		if (TimeOdisseyState._speed > 0.0f)
		{
			if (TimeOdissey.Self.StateManager.Current is State_SpaceToTime)
			{
				TimeOdissey.Self.StateManager.Change(new State_Space());
				TimeOdisseyState._speed = 700.0f;
				AnimatePlayer.Speed = TimeOdisseyState._speed;
			}
			
			// Within 300 units a faster speed is limited to the distance and keeps its sign.
			float ratio = Mathf.Clamp((GameObject.Find("Player").transform.position-gameObject.transform.position).magnitude, 0.0f, 400.0f);
			
			if (ratio < 300.0f)
			if (AnimatePlayer.Speed > ratio)
			{
				TimeOdisseyState._speed = TimeOdisseyState._speed < 0.0f ? -ratio : ratio;
				AnimatePlayer.Speed = TimeOdisseyState._speed;			
			}			
		}
	}
}
