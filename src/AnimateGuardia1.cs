/*
 * Runs a scripted guard encounter each frame while its scene item is active. When the player
 * enters the guard's collider, the guard faces the player, caps the shared travel speed, plays an
 * attack and starts _animTime. After 2 seconds it attaches a weapon and starts a dialogue once.
 * After 3 seconds it circles p1 to chase the player and may fire through Shot at random. Static
 * Calm forces idle, and deactivating the item resets every timer and flag.
 */
using UnityEngine;

public class AnimateGuardia1 : MonoBehaviour 
{
	protected float _animTime;
	protected float _moveTime;
	protected bool _dialogueFlag;
	protected bool _mustShot;

	/// <summary>
	/// Static, so it is shared by every instance; while true, Update only cross-fades to idle.
	/// </summary>
	public static bool Calm = false;

	void Start () 
	{				
		foreach (AnimationState state in gameObject.animation)
        {
            state.speed = 0.8f;
        }	
	}

	void Update () 
	{				
		// Guard logic runs only while AdventureLogic registers an element under this object's
		// name.
		if (!AdventureLogic.Self.ActiveScriptableElements.ContainsKey(gameObject.name))

			return;
			
		SceneItem item = AdventureLogic.Self.ActiveScriptableElements[gameObject.name] as SceneItem;

		// An inactive item resets the encounter so that it replays from the start when the item is
		// reactivated.
		if (item.Active == false)
		{
			_animTime = 0.0f;
			_dialogueFlag = false;
			_mustShot = false;
			_moveTime = 0.0f;
			return;
		}

		if (Calm)
		{
			animation.CrossFade("idle");
			return;
		}



		// In shooting mode, holding left without right above speed 200 skips the rest of this
		// frame.
		if (_mustShot)
		if (Mathf.Abs(TimeOdisseyState._speed) > 200.0f)
		if (Input.GetKey(KeyCode.LeftArrow))
		if (!Input.GetKey(KeyCode.RightArrow))
			return;

		// Holding right without left above speed 2 fires with a 1-in-10 chance per frame, because
		// Random.Range(0,10) returns 0 to 9.
		if (_mustShot)
		if (Mathf.Abs(TimeOdisseyState._speed) > 2.0f)
		if (!Input.GetKey(KeyCode.LeftArrow))
		if (Input.GetKey(KeyCode.RightArrow))
		if (Random.Range(0,10) == 2)
			Shot();
		
		
		
		
		if (TimeOdissey.Self.StateManager.Current is State_SpaceToTime)
		{
			TimeOdissey.Self.StateManager.Change(new State_Space());
			TimeOdisseyState._speed = 700.0f;
			AnimatePlayer.Speed = TimeOdisseyState._speed;
		}
		
		
		
		Vector3 target = GameObject.Find("Player").transform.position;
		Vector3 dir = target - gameObject.transform.position;
		
		// ratio is +1 when the player has a smaller x than the guard and -1 otherwise. It flips
		// the facing and the orbit direction.
		float ratio = Mathf.Sign(-dir.x);
		
		Bounds b = collider.bounds;
		if (b.Contains(target))
		{
			// The sign of the z scale mirrors the model so it faces the player.
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, 0.4278951f * ratio);
			
			// Squared distance over 10, minus 40, clamped to 0–400. For example, a squared
			// distance of 1000 gives 60, so a speed of 700 drops to 60.
			float ratio2 = Mathf.Clamp( (GameObject.Find("Player").transform.position-gameObject.transform.position).sqrMagnitude/10.0f -40.0f, 0.0f, 400.0f);
			
			if (_animTime < 4.0f)
			if (!_dialogueFlag)
			if (TimeOdisseyState._speed > ratio2)
			{
				TimeOdisseyState._speed = TimeOdisseyState._speed < 0.0f ? -ratio2 : ratio2;
				AnimatePlayer.Speed = TimeOdisseyState._speed;
			}
			
			
			// _animTime is zero only on the first frame inside the collider, so the attack starts
			// once per encounter.
			if (_animTime == 0.0f)
				gameObject.animation.Play("attack");
			
			_animTime += Time.deltaTime;
		}

		if (_animTime > 2.0f)
		{
			//SCRIPTED EVENT
			if (!_dialogueFlag)
			{			
				GameObject w = (GameObject)GameObject.Instantiate(Resources.Load("Templates/Weapon"));
				
				Vector3 pos = w.transform.localPosition;
				Vector3 scale = w.transform.localScale;
				Quaternion rotation = w.transform.localRotation;
				// Parenting keeps the world pose, so the template's local pose is saved and then
				// reapplied relative to the arm.
				w.transform.parent = GameObject.Find("ArmSx3_Guardia1").transform;
				w.transform.localPosition = pos;
				w.transform.localScale = scale;
				w.transform.localRotation = rotation;
				
				TimeOdissey.Self.StartDialogue("Dialogue_Player_Guardia_2");
			}
			
			_dialogueFlag = true;
		}
		
		if (_animTime > 3.0f)
		{			
			
			if (_mustShot)
			if (_moveTime == 0.0f)
			{
				Vector3 dir2 = target - gameObject.transform.position;
				
				//BANG
				if (dir2.sqrMagnitude > 300.0f)
				{
					Debug.Log("BANG");
					//GUARD SHOT
					if (Random.Range(0,10) == 2)
						Shot();
				}
			}
			
			
			Vector3 dir3 = target - gameObject.transform.position;
			
			// Beyond a squared distance of 600 the guard chases. For example, a squared distance
			// of 3602 gives a distance of 30, which plays walk at animation speed 1.0.
			if (dir3.sqrMagnitude > 600.0f)
			{			
				
				_moveTime += Time.deltaTime;
				
				Vector3 dirr = target - gameObject.transform.position;
				
				float distance = (Mathf.Abs(dirr.sqrMagnitude) - 602.0f)/100.0f;
				
				// Under 20 the guard holds its weapon and the move timer restarts, so moving needs
				// 0.5 seconds beyond this range without a break.
				if (distance < 20.0f)
				{
					gameObject.animation.CrossFade("weapon");
					_moveTime = 0.0f;
					return;
				}
				
				if (_moveTime < 0.5f)
					return;
				
				// Orbits p1 about the z axis, faster at larger distances, in the direction that
				// ratio sets.
				gameObject.transform.RotateAround(GameObject.Find("p1").transform.position, Vector3.forward, -distance*Time.deltaTime*ratio/10.0f );
				
				
				foreach (AnimationState state in gameObject.animation)
				{
		            state.speed = distance/30.0f;
				}
				
				if ( distance > 10.0f && distance < 45.0f)
				{
					gameObject.animation.CrossFade("walk");
				}
				
				
				if (distance >= 45.0f)
				{
					gameObject.animation.CrossFade("run");
				}			
				
				// From here, shooting mode stays on until the item is deactivated.
				if (distance > 10.0f)
					_mustShot = true;
			}
			else
			{
				_moveTime = 0.0f;
				foreach (AnimationState state in gameObject.animation)
				{
		            state.speed = 0.2f;
				}
				
				if (_moveTime <= 0.0f)
				{
					gameObject.animation.CrossFade("weapon");
				}
			}			
		}
	}
	
	/// <summary>
	/// Spawns a bullet at the guard's arm aimed at the player; the added BulletScript moves it and
	/// ends the game on contact.
	/// </summary>
	public void Shot()
	{
		GameObject w = (GameObject)GameObject.Instantiate(Resources.Load("Templates/Bullet"));		
		w.transform.position = GameObject.Find("ArmSx3_Guardia1").transform.position;	
		w.transform.LookAt(GameObject.Find("Player").transform.position);
		w.AddComponent<BulletScript>();
	}
}
