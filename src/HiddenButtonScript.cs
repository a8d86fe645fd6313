/*
 * A button whose renderer shows only while the pointer is over it or while it is the current focus
 * element; a release also sends an "OnClick" event through the event manager.
 */
using UnityEngine;

public class HiddenButtonScript : StandardButtonScript
{
	protected IInputManager _InputManager;
	protected IEventManager _EventManager;

	public override void Start()
	{
		base.Start();

		_InputManager = ApplicationManager.Services.Get<IInputManager>() as IInputManager;
		_EventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
	}

	public override void Update(){
		if(!_enabledUpdate)
			return;

		base.Update();
		if(_InputManager.IsOver(gameObject))
		{
			OnRollOver();
		}
		else
		{
			if(!IsCurrent)
				OnRollOut();
		}
	}

	public override void OnRollOver()
	{
		gameObject.renderer.enabled = true;
	}

	public override void OnRollOut()
	{
		gameObject.renderer.enabled = false;
	}

	public override void hMouseUp()
	{
		base.hMouseUp();
		// Any exception from the event manager is dropped, so the release still completes.
		try{
			_EventManager.WriteEvent(gameObject, "OnClick");
		}
		catch(System.Exception)
		{
		}
	}
}
