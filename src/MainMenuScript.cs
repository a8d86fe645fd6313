/*
 * A menu entry whose Function string decides what the accessibility OK key does: start a new game
 * through the intro, load the game, or turn the main camera to a help or info view. STATE is
 * static and shared by every entry. While it is set, menu navigation is off and only Escape clears
 * it. Once it is cleared, Update resumes the base behaviour and moves the indicator toward the
 * focused entry.
 */
using UnityEngine;

public class MainMenuScript : AccessibleScript
{	
	public string Function = string.Empty;
	/// <summary>
	/// Static, so it outlives the level load in OnAccessibilityKeyOk. It is true only after LOAD,
	/// and every entry's Start resets it to false.
	/// </summary>
	public static bool NEW_OR_LOAD = false; 
	
	protected GameObject Segnalino;
	public static string STATE = string.Empty;
	
	protected static Quaternion HELPROTATIONEULER = Quaternion.Euler(62.06578f, 0, 0);
	protected static Quaternion INFOROTATIONEULER = Quaternion.Euler(321.3667f,180,180);
	
	
	public void Start ()
	{
		base.Start();
		
		NEW_OR_LOAD = false;
		
		if(Function == "NEW")
		{
			// The NEW entry takes focus at start, so it is the first one selected.
			AccessibilityManager.Self.SetFocus(this);
		}
	}
	
	public void Update()
	{
		if(STATE == "HELP")
		{
			if(Input.GetKeyDown(KeyCode.Escape)) // Application back button for Android
			{
			   STATE = string.Empty;
			}
			
			// Lerping by 10*deltaTime each frame approaches the target rotation smoothly rather
			// than snapping to it.
			Camera.main.transform.localRotation = Quaternion.Lerp(Camera.main.transform.localRotation, HELPROTATIONEULER, 10 * Time.deltaTime);
		}
		
		if(STATE == "INFO")
		{
			if(Input.GetKeyDown(KeyCode.Escape)) // Application back button for Android
			{
			   STATE = string.Empty;
			}
			
			Camera.main.transform.localRotation = Quaternion.Lerp(Camera.main.transform.localRotation, INFOROTATIONEULER, 10 * Time.deltaTime);
		}
		
		
		if(STATE == string.Empty)
		{
			base.Update();
			
			InitializeSegnalino();
			
			if(IsCurrent)
			{
				Segnalino.transform.position = Vector3.Lerp(Segnalino.transform.position, gameObject.transform.position + Vector3.left / 200, 10*Time.deltaTime);
				Segnalino.transform.localRotation = Quaternion.Euler(Segnalino.transform.localPosition.x * -30, 270, 270);
			}
			
			AccessibilityManager.Active = true;
		}
	}
	
	protected void InitializeSegnalino()
	{
		if(Segnalino == null)
		{
			Segnalino = GameObject.Find("AccessibileCurrentIndicator");
		}
	}
	
	public override void OnAccessibilityKeyOk ()
	{
		base.OnAccessibilityKeyOk ();
		
		switch(Function)
		{
			case "NEW": NEW_OR_LOAD = false; ApplicationManager.Clear(); Application.LoadLevel("intro"); break;
		 	case "LOAD": NEW_OR_LOAD = true; Application.LoadLevel("game"); break;
		    case "HELP": AccessibilityManager.Active = false; STATE = "HELP"; break;
			case "INFO": AccessibilityManager.Active = false; STATE = "INFO"; break;
		}
	}
	
	
}
