/*
 * Button that toggles zoom on each MouseUp. Zooming in doubles the base scale and heads for a
 * fixed local point; zooming out restores the recorded scale and position. The movement happens in
 * the rollover and rollout overrides, which the base Update calls every frame, so the button eases
 * toward the target in either hover state.
 */
using UnityEngine;

public class ZoomButtonScript : StandardButtonScript {
	
	protected bool _initialized;
	protected bool _zoomState = false;
	protected Vector3 _realOriginalScale;
	protected Vector3 _realOriginalPosition;
	protected Vector3 _targetPosition;
	
	public override void Start () {
		base.Start();
		_realOriginalScale = _originalScale;
		_realOriginalPosition = gameObject.transform.localPosition;
		_targetPosition = _realOriginalPosition;
		IEventManager eventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
		eventManager.AddEventListener(this,"MouseUp",this,"ZoomInOrOut");
		_initialized = true;
	}
	
	public override void Update () {
		base.Update();	
//its all in overrides		
	}
	
	public virtual void ZoomInOrOut(object sender,System.EventArgs args)
	{
		if(_zoomState==false)
		{
			// Doubling the base keeps hover growth relative; for example, a start scale of 1.0
			// targets 2.0, or 2.2 while pressed.
			_originalScale = _originalScale*2;
			_targetPosition = new Vector3(-0.001588713f,.02549851f,-8f);
		}else{
			_originalScale = _realOriginalScale;
			_targetPosition =_realOriginalPosition;			
		}
		_zoomState = !_zoomState;
	}
	
	public override void OnRollOver()
	{ 
		base.OnRollOver();
		gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition,_targetPosition,10*Time.deltaTime);
	}
	
	public override void OnRollOut()
	{ 
		base.OnRollOut();		
		gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition,_targetPosition,10*Time.deltaTime);
	}
	
	/// <summary>
	/// Snaps back at once, but only after Start has recorded the original values.
	/// </summary>
	public void Reset(){
		if(_initialized)
		{
			_originalScale = _realOriginalScale;
			_targetPosition =_realOriginalPosition;
			gameObject.transform.localPosition = _realOriginalPosition;
			gameObject.transform.localScale = _realOriginalScale;
			_zoomState = false;
		}
		
	}
}
