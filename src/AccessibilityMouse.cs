/*
 * Reports whether any of mouse buttons 0, 1 or 2 is held, was pressed this frame, or was released
 * this frame.
 */
using UnityEngine;

public class AccessibilityMouse {
	public AccessibilityMouse() {
		
	}
	
	public bool OnPressing() {
		return Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2);
	}
	
	public bool OnDown() {
		return Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2);
	}
	
	public bool OnUp() {
		return Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2);
	}
}
