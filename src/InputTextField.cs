/*
 * Editable variant of TextField. It draws a text area capped at MaxLen characters and keeps
 * keyboard focus on it. It calls OnPressEnter whenever the text contains a newline, and CheckText
 * after every draw.
 */
using UnityEngine;

using EventSystem;

public class InputTextField : TextField
{

	protected bool OnLoadFlag = true;
	
	public InputTextField()
	{
	}
	
	protected override void DrawTextField()
	{
		
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = _WorldMatrix;
		
		_Rectangle = new Rect(0,0, Width,Height);
		
		int controlID = GUIUtility.GetControlID(FocusType.Keyboard);
		
		// The name becomes, for example, GUIElement3, so the FocusControl call below can target
		// this exact area.
		GUI.SetNextControlName("GUI"+ElementName.ToString());
		Text = GUI.TextArea( _Rectangle, Text,MaxLen);
		GUI.matrix = matrix;
		
		if(Text.Contains("\n"))
		{
			OnPressEnter();
		}
		
		CheckText();
		
		if(GUIUtility.keyboardControl != controlID)
		{
			GUI.FocusControl ("GUI" + ElementName.ToString());
		}
		
	}

	protected virtual void CheckText() {
		
	}

	public virtual void OnPressEnter() {
		
	}
}
