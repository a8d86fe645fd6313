/*
 * Controls a guard that brakes the player's travel speed as the player approaches, and that Scary
 * can switch into a scared state. Before Scary, Update reads and writes the shared static speed
 * and state fields. After Scary, Update only gathers time and loops the fetal animation once 2.6
 * seconds have passed. Scary also spawns a collectible unless the inventory already holds it.
 */
using UnityEngine;

public class AnimateGuardia : MonoBehaviour 
{			
	protected bool _dialogueFlag;
	protected bool _scaried;
	protected float _time;
	
	void Start () 
	{
		foreach (AnimationState state in gameObject.animation)
        {
            state.speed = 0.3f;
        }	
	}
	
	void Update () 
	{
		if (_scaried)
		{
			_time += Time.deltaTime;
			
			if (_time > 2.6f)
			{
				gameObject.animation.Play("fetal");
			}
			
			return;
		}
		
		// Braking applies only in room state "A1", only while the right arrow is held and only
		// when speed is positive.
		if (State_SpaceToTime.currentStateID == "A1")
		if (Input.GetKey(KeyCode.RightArrow))
		if (TimeOdisseyState._speed > 0.0f)
		{
			if (TimeOdissey.Self.StateManager.Current is State_SpaceToTime)
			{
				TimeOdissey.Self.StateManager.Change(new State_Space());
				TimeOdisseyState._speed = 700.0f;
				AnimatePlayer.Speed = TimeOdisseyState._speed;
			}
			
			// Distance is clamped to 0–400, and within 300 units a faster speed is cut down to the
			// distance. For example, a speed of 700 at 120 units drops to 120.
			float ratio = Mathf.Clamp((GameObject.Find("Player").transform.position-gameObject.transform.position).magnitude, 0.0f, 400.0f);
			
			if (ratio < 300.0f)
			if (AnimatePlayer.Speed > ratio)
			{
				TimeOdisseyState._speed = TimeOdisseyState._speed < 0.0f ? -ratio : ratio;
				AnimatePlayer.Speed = TimeOdisseyState._speed;
				if(ratio < 30.0f)
				if(!_dialogueFlag)
				{
					_dialogueFlag = true;
				}
			}			
		}
	}
	
	public void Scary()
	{
		_scaried = true;
		gameObject.animation.Play("scary");
		foreach (AnimationState state in gameObject.animation)
        {
            state.speed = 0.8f;
        }
		
		gameObject.GetComponent<SceneItemScript>().TARGET = gameObject.transform.FindChild("pelvis").gameObject;

		// No copy is spawned when the inventory already holds the item, so a second one is never
		// created.
		if (AdventureLogic.Self.LogicInventory.HasItem("SCENEITEM_tesserino"))
			return;

		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Templates/SCENEITEM_tesserino"));		
		go.transform.position = gameObject.transform.position - new Vector3(10.0f, 3.0f, 0.0f);
		go.transform.parent = gameObject.transform;
		go.name = "SCENEITEM_tesserino";
		
	}
}
