/*
 * Contract for elements an accessibility focus manager moves between: callbacks for press, mouse
 * down, mouse up and the OK key, a flag marking the focused element, a screen position and a way
 * to disable the element.
 */
using UnityEngine;

/// <summary>
///	Interface . Notice AccessibilityLinkComponent class for AccessibilityFocusManager integration. 
/// </summary>
public interface IAccessibilityFocusableElement
{
	/// <summary>
	/// handler to performance diring accessibility pressing.
	/// </summary>
    void OnAccessibilityMousePressing();
	/// <summary>
	/// handler to performance diring accessibility mouse down.
	/// </summary>
    void OnAccessibilityMouseDown();
	/// <summary>
	/// handler to performance diring accessibility mouse up.
	/// </summary>
    void OnAccessibilityMouseUp();
	/// <summary>
	/// handler to performance diring accessibility OK key.
	/// </summary>
    void OnAccessibilityKeyOk();
	
	/// <summary>
	/// Gets or sets a value indicating whether this instance is current.
	/// </summary>
	/// <value><c>true</c> if this instance is current; otherwise, <c>false</c>.</value>
    bool IsCurrent{ get; set; }
	/// <summary>
	/// Uses the screen coordinates in order to found it in the Screen reader
	///  For emulation purpose or GUI
	/// </summary>
	/// <value>The screen coordinates.</value>
    Vector2 ScreenCoordinates { get; }
	
	void Disable();
}
