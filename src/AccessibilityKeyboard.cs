using UnityEngine;

public class AccessibilityKeyboard {
	public AccessibilityKeyboard() {
		
	}
	
	/// <summary>
	/// Enter | Space
	/// </summary>
	public bool OnOk() {
		return Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return);
	}
	
	/// <summary>
	/// Tab
	/// </summary>
	public bool OnTab() {
		return Input.GetKeyDown(KeyCode.Tab);
	}
	
	/// <summary>
	/// LEFT
	/// </summary>
	public bool OnLeft() {
		return Input.GetKeyDown(KeyCode.LeftArrow);
	}
	
	/// <summary>
	/// RIGHT
	/// </summary>
	public bool OnRight() {
		return Input.GetKeyDown(KeyCode.RightArrow);
	}
	
	/// <summary>
	/// UP
	/// </summary>
	public bool OnUp() {
		return Input.GetKeyDown(KeyCode.UpArrow);
	}
	
	/// <summary>
	/// DOWN
	/// </summary>
	public bool OnDown() {
		return Input.GetKeyDown(KeyCode.DownArrow);
	}
}
