/*
 * Turns an accessible menu entry into a Save or Exit button, chosen by Function. While it is
 * current, it slides the shared focus marker beside itself, and confirming runs the action and
 * hides the menu.
 */
using UnityEngine;

public class GameMenuBtScript  : AccessibleScript
{		
	public string Function = string.Empty;
	
	protected GameObject Segnalino;
	
	public GameMenuBtScript () : base ()
	{
	}
	
	public void Start()
	{
		base.Start();
		
		// Only the Save entry takes focus at start, so the menu opens on it.
		if (Function == "SAVE")
			AccessibilityManager.Self.SetFocus(this);
	}
	
	new public void Update ()
	{
		
		base.Update();
		
		InitializeSegnalino();
		
		
		if (IsCurrent)
			Segnalino.transform.position = 
				Vector3.Lerp(	Segnalino.transform.position,
				             	gameObject.transform.position+Vector3.left/300.0f,
				             	10.0f*Time.deltaTime);
	}
	
	protected void InitializeSegnalino ()
	{
		// Searched for each frame until found, then kept.
		if (Segnalino == null)
			Segnalino = GameObject.Find("AccessibileCurrentIndicator");
	}
	
	public override void OnAccessibilityKeyOk()
	{		
		base.OnAccessibilityKeyOk();		
		
		switch (Function)
		{	
		case "SAVE":
			PlayerState.Save();	
			GameMenuScript.Hide();
			break;
		case "EXIT":
			GameMenuScript.Hide();
			// Exit clears application state before loading the main menu.
			ApplicationManager.Clear();	
			Application.LoadLevel("MainMenu");
			break;
		}
	}
}
