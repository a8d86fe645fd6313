/*
 * Animates a button into a slot beside the target and keeps it there as a normal button until the
 * mouse is released. It then animates back to its recorded pose. Finally it either hands control
 * back to oldScript and removes itself, or destroys its game object. Mode moves through the values
 * 0 to 3, and backgrounds named "Content-Scale9" are hidden while the button sits in place.
 */
using UnityEngine;

public class PutInsideScript : StandardButtonScript {
	public MVCScript.ScriptInstance oldScript;
	public GameObject target;
	/// <summary>
	/// The default works out to (12.6, 3.22, 1.4).
	/// </summary>
	public Vector3 targetSize = new Vector3(9f,2.3f,1f)*1.4f;
	
	protected GameObject Text;
	protected TextMesh TMesh;	
	protected Vector3 _realOriginalPosition;
	protected Vector3 _realOriginalScale;
	protected Vector3 _realOriginalTextScale;
	protected Quaternion _realOriginalRotation;
	
	/// <summary>
	/// 0 moving in, 1 resting as a button, 2 moving back, 3 finishing.
	/// </summary>
	protected int mode =0;
	
	public bool forceNOBG=false;
	
	public string keepBG = "false";
	
	public override void Start () {
		base.Start();
		Text = gameObject.transform.Find("Content-Text").gameObject;
		TMesh = Text.GetComponent(typeof(TextMesh)) as TextMesh;
		_realOriginalPosition = gameObject.transform.localPosition;
		_realOriginalScale = gameObject.transform.localScale;
		_realOriginalRotation = gameObject.transform.localRotation;
		_realOriginalTextScale =  Text.transform.localScale;
		
		IEventManager eventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
		eventManager.AddEventListener(this,"MouseUp",this,"OnMouseUp");
	}
	
	/// <summary>
	/// The mode checks are separate ifs, so a state entered in this frame also runs its branch in
	/// the same frame.
	/// </summary>
	public override void Update () {
		if(target==null)return;
		if(mode==0)
		{
			// The resting spot is 21.2 units right of and 0.1 units above the target's local
			// position.
			Vector3 toPosition = target.transform.localPosition + Vector3.right*21.2f + Vector3.up*.1f;
			
			// A Lerp factor of 5*deltaTime closes a fixed share of the remaining gap each frame.
			// At 60 fps that share is about 8%, so the motion eases out and never lands exactly,
			// which is why thresholds are used below.
			gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition,toPosition,5*Time.deltaTime);
			gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale,targetSize,5*Time.deltaTime);			
			gameObject.transform.localRotation = Quaternion.Lerp(gameObject.transform.localRotation,Quaternion.identity,5*Time.deltaTime);
			// This counter-scales the text to keep it unstretched. With the default size, the text
			// approaches x 1/12.6 ≈ 0.079 and y 1/3.22 ≈ 0.31.
			Text.transform.localScale =  Vector3.Lerp(Text.transform.localScale,new Vector3(1.0f/targetSize.x,1.0f/targetSize.y,1),5*Time.deltaTime);		
			
			// Both distances are squared magnitudes, so 0.01 means within 0.1 units.
			float scaleDif = (targetSize-gameObject.transform.localScale).sqrMagnitude;
			if(scaleDif<.01f)
			{
				float posDif = (toPosition-gameObject.transform.localPosition).sqrMagnitude;
				if(posDif<.01f)mode=1;
			}
		}
		if(mode==1)
		{
			// Resetting the base scale makes the inherited hover growth work relative to the new
			// size.
			_originalScale = targetSize;			
			base.Update();
			if(forceNOBG)
			{
				gameObject.transform.Find("Content-Scale9").gameObject.renderer.enabled=false;
			}
			// Any string other than exactly "false" leaves the target's background visible.
			if(keepBG=="false")
			{
				target.transform.Find("Content-Scale9").gameObject.renderer.enabled = false;
			}
		}
		if(mode==2)
		{
			if(forceNOBG==false)
			{
				gameObject.transform.Find("Content-Scale9").gameObject.renderer.enabled=true;
			}
			if(keepBG=="false")
			{
				target.transform.Find("Content-Scale9").gameObject.renderer.enabled = true;
			}
			gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition,_realOriginalPosition,5*Time.deltaTime);
			gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale,_realOriginalScale,5*Time.deltaTime);
			gameObject.transform.localRotation = Quaternion.Lerp(gameObject.transform.localRotation,_realOriginalRotation,5*Time.deltaTime);
			Text.transform.localScale =  Vector3.Lerp(Text.transform.localScale,_realOriginalTextScale,5*Time.deltaTime);
			
			// Only the scale is checked here; position and rotation may still be slightly off when
			// mode 3 begins.
			if((_realOriginalScale-gameObject.transform.localScale).sqrMagnitude<.01f)
			{				
				mode = 3;
			}
			
		}
		if(mode==3)
		{
			if(oldScript == null)
			{
				DestroyMe();
				Destroy(gameObject);
				return;
			}
			// Concatenating with string.Empty turns the returned object into a string, so only the
			// exact text "true", or the default when the key is absent, restores oldScript.
			if(string.Empty+oldScript.GetParam("putinsideondrop","true") == "true")
			{
				oldScript.enabled =  true;
				if(oldScript is AccessibleScript)(oldScript as AccessibleScript).Enable();
				DestroyMe();
			}else{
				Destroy(gameObject);
			}
		}
			
		
	}
	private void DestroyMe()
	{
		Destroy(this);
	}
	
	public override void OnDisable()
	{		
		base.OnDisable();
		
		IEventManager eventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
		eventManager.RemoveEventListener(this,"MouseUp",this,"OnMouseUp");
		
	}
	
	/// <summary>
	/// A release only counts once the button has settled in place; during any other mode it is
	/// ignored.
	/// </summary>
	public void OnMouseUp(object sender,System.EventArgs args)
	{
		if(mode ==1)mode=2;
	}
	
}
