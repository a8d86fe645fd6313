/*
 * Drives the player model's animations each frame from the shared static Speed and the arrow keys.
 * Update first tracks idle time for hints, then builds up a roll factor while steering during a
 * fall and plays roll or fall once that factor is high enough. Otherwise it hands off to
 * ManageMovementAnimations, which picks Run, Stopping or Walk by absolute speed. Those methods
 * share _animationState as a small state machine, where 10 marks falling, 0 to 2 walking and
 * running stages, -1 slowed and -100 tired, so most cross-fades fire only when the state changes.
 */
using UnityEngine;

public class AnimatePlayer : MonoBehaviour {

	/// <summary>
	/// Signed speed set elsewhere; its magnitude picks the animations, while its sign drives the
	/// turning check in Run and the facing angle.
	/// </summary>
	public static float Speed = 0;
	
	// movement attributes
	protected float ABSSpeed;
	protected int _animationState;
	protected float _tireFactor;
	protected float _rollFactor;

	protected float _idleTime;	

	void Start() {
		// start the game in the correct time period
		if (!MainMenuScript.NEW_OR_LOAD) {
			TimeOdisseyState._speed = -700;
		}
	}
	
	// Update is called once per frame
	void Update() {
		if (!Input.GetKey(KeyCode.UpArrow) 
			&& !Input.GetKey(KeyCode.DownArrow) 
			&& !Input.GetKey(KeyCode.LeftArrow)
			&& !Input.GetKey(KeyCode.RightArrow)
		    && !Input.GetKey(KeyCode.Space)
		    && !Input.GetKey(KeyCode.Return)) {
			if (AccessibilityManager.Active) {
				_idleTime += Time.deltaTime;
			}
			// Idle time grows only while accessibility is active, so the hint event fires after
			// more than 5 seconds without those keys only in that mode.
			if (_idleTime > 5) {
				_idleTime = 0;
				Debug.Log ("HINT");
				IEventManager eventManager = 
					ApplicationManager.Services.Get<IEventManager>() as IEventManager;
				eventManager.WriteEvent("HINT", "HINT");
			}
		}
		else {
			_idleTime = 0;
		}

		ABSSpeed = Mathf.Abs(Speed);
		
		// accumulate roll factor when left/right pressed
		if (_animationState == 10 && _rollFactor < 10) {
			if (pressingLeft() || pressingRight()) {
				if (ABSSpeed >= 200f) {
					_rollFactor++;				
				}
			}
		}
		
		if (_rollFactor >= 0) {
			_rollFactor-=0.1f;
		}
		
		// if roll factor is high enough, roll over (fall & spin)
		if (_rollFactor > 10) {
			
			if (ABSSpeed > 300) {
				animation.CrossFade("roll"); 
			}
			else {
				animation.CrossFade("fall"); 
			}
			
			foreach (AnimationState state in animation)
			{
				state.speed = Mathf.Sqrt(ABSSpeed)/10;
			}
		}
		
		// handle animation if not rolled over or slowed down 
		if ((_rollFactor <= 1 || ABSSpeed < 300)){
			
			// handle stopping from rolling 

			if (_animationState >= 10) {
				animation.Stop("roll");
				_animationState = 2;
				if (ABSSpeed > 100) {
					_animationState = 10;
					animation.CrossFade("fall");
					foreach (AnimationState state in animation)
					{
						state.speed = Mathf.Sqrt(ABSSpeed)/100;
					}
				}
			}
			
			ManageMovementAnimations();
		
		}

		// use the Speed to change the direction of the guy
		if (AccessibilityManager.Active) {
			// Yaw is 360 minus ten times Speed clamped to ±90, so Speed 5 gives 310 degrees.
			this.gameObject.transform.rotation = Quaternion.Euler(
				this.gameObject.transform.rotation.x,
				360f - Mathf.Clamp(Speed * 10, -90, 90),
				this.gameObject.transform.rotation.z);
		}
	}
	
	
	protected void ManageMovementAnimations()
	{
		if (ABSSpeed > 300) {
			Run();
			if (_tireFactor < 300) _tireFactor+=1;
		}
		else if (ABSSpeed <= 1) {
			Stopping();
			foreach (AnimationState state in animation)
			{
				state.speed = 0.4f;
			}
		}
		else {
			Walk();
			foreach (AnimationState state in animation)
			{
				state.speed = 1 + Mathf.Sqrt(ABSSpeed)/8;
			}
		}
	}
	
	protected void Run() {
		// handle turning against the running direction
		if ((pressingLeft() && Speed > 0) || (pressingRight() && Speed < 0)) {
			if (_animationState != 10) {
				animation.CrossFade("fall");
				_animationState = 10;
			}
			foreach (AnimationState state in animation)
			{
				state.speed = 1 + Mathf.Sqrt(ABSSpeed)/76;
			}
		}
		
		else {		
			// handle current running
			if (ABSSpeed < 400) {
				if (_animationState == 0) {
					animation.CrossFade("run");
					_animationState = 1;
				}
			}
			else {
				if (_animationState == 1) {
					animation.CrossFade("run");
					_animationState = 2;
				}
			}
			foreach (AnimationState state in animation)
			{
				state.speed = 1 + Mathf.Sqrt(ABSSpeed)/16;
			}
		}
	}
	
	protected void Stopping() {
		if (ABSSpeed > 1) {
			animation.CrossFade("idle");
		}
		else if (_animationState == 0) {
			animation.CrossFade("idle");
			_animationState = -1;
		}
		
		// still tired
		if (!pressingLeft() && !pressingRight()) {
			// Tiredness built up while running above 300 shows once it passes 100 and then drains
			// at 70 per second.
			if (_tireFactor > 100) {
				if (_animationState != -100) {
					animation.CrossFade("tired"); 
					_animationState = -100;
				}
				_tireFactor-=70*Time.deltaTime;
			}
			else {
				animation.CrossFade("idle"); 
			}
		}	
	}
	
	protected void Walk() {	
		
		if (_animationState == 2 || _animationState == -1) {
			animation.Play("walk");
			_animationState = 0;
		}
		
		// Speed gets below running threshold
		else if (ABSSpeed < 200) {
			_animationState = -1;
		}
	}
	
	protected bool pressingLeft() {
		return(Input.GetKey(KeyCode.LeftArrow));
	}
	
	protected bool pressingRight() {
		return(Input.GetKey(KeyCode.RightArrow));
	}

}
