/*
 * Base button that eases itself toward 110% of its start scale while pressed or current, and back
 * to 100% otherwise. Start records that scale and registers RollOver and RollOut with the event
 * manager for its own MouseDown, MouseUp and MouseUpOut. After that, Update calls OnRollOver or
 * OnRollOut on every frame.
 */
using UnityEngine;

public class StandardButtonScript : TouchButton {
	
	public object Info;
	protected Color StandardColor = new UnityEngine.Color(1f,1f,1f);
	protected Vector3 _originalScale;
	protected bool _rolling = false;
	protected Transform Scale9Child;
	
	public override void Start () {
		base.Start();
		_originalScale = gameObject.transform.localScale;
		
		IEventManager eventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
		eventManager.AddEventListener(this,"MouseDown",this,"RollOver");
		eventManager.AddEventListener(this,"MouseUp",this,"RollOut");
		eventManager.AddEventListener(this,"MouseUpOut",this,"RollOut");
	}
	
	public override void Update () {
		if (!_enabledUpdate) return;		
		base.Update();	
		if(_rolling==true||IsCurrent==true)
		{
			OnRollOver();
		}else{
			OnRollOut();
		}
		UpdateAccessibility();
	}
	
	public virtual void RollOver(object sender,System.EventArgs e){
		_rolling = true;		
	}
	
	public virtual void RollOut(object sender,System.EventArgs e){
		_rolling = false;
	}
	
	public virtual void OnRollOver()
	{ 
		// A factor of 10*deltaTime closes about 17% of the gap per frame at 60 fps. For example, a
		// start scale of 1 approaches 1.1.
		gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale,(_originalScale*1.1f),10*Time.deltaTime);
	}
	
	public virtual void OnRollOut()
	{ 
		gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale,(_originalScale*1.0f),10*Time.deltaTime);
	}
	
	protected void UpdateAccessibility()
	{
	}
}
