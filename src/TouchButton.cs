/*
 * Polls the input manager each frame. When the pointer is over this object, it raises MouseDown,
 * MouseUp and MousePressing events; a release elsewhere raises MouseUpOut. Pressing gives this
 * button accessibility focus, releasing plays the "Blop" sound, and the accessibility OK key acts
 * as a release.
 */
using UnityEngine;

public class TouchButton : AccessibleScript {
	public delegate void MouseEvent(object sender,System.EventArgs e);
	
	public event MouseEvent MouseDown;
	public event MouseEvent MouseUp;
	public event MouseEvent MouseUpOut;
	public event MouseEvent MousePressing;
	
	protected IInputManager InputManager;
	protected bool _over;
	
	 override public void Start () {
		base.Start();	
		InputManager = ApplicationManager.Services.Get<IInputManager>() as IInputManager;
		
	}
	
	 override public void Update () {
		if (!_enabledUpdate) return;
		// Several checks can fire in one frame, in the order down, up, pressing. _over keeps the
		// result of the latest poll.
		bool over = InputManager.IsOver(gameObject); 
		if(over==true)
		{			
			_over = true;
			if(InputManager.IsMouseDown()==true)
			{
				hMouseDown();
			}
			if(InputManager.IsMouseUp()==true)
			{
				hMouseUp();
			}
			if(InputManager.IsMousePressing()==true)
			{
				hMousePressing();
			}
			
		}else{
			_over = false;
			if(InputManager.IsMouseUp()==true)
			{
				hMouseUpOut();
			}			
		}
	}
	
	public virtual void hMouseDown(){
		
		IAccessibilityManager am = ApplicationManager.Services.Get<IAccessibilityManager>() as IAccessibilityManager;
		am.SetFocus(this);
		
		if(MouseDown!=null)MouseDown(this,null);		
	}
	
	public virtual void hMouseUp(){
		
		IAudioManager am = ApplicationManager.Services.Get<IAudioManager>() as AudioManager;
		am.Play("Blop");
		
		if(MouseUp!=null)MouseUp(this,null);
	}
	
	public virtual void hMouseUpOut(){
		if(MouseUpOut!=null)MouseUpOut(this,null);
	}
	
	public virtual void hMousePressing(){
		if(MousePressing!=null)MousePressing(this,null);
	}
	
	
	public override void OnAccessibilityKeyOk(){
		hMouseUp();
	}
	
}
