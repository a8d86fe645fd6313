/// <summary>
/// Service keeping a set of focusable elements and tracking which one has focus; implementations
/// add, remove and focus elements and get a per-frame Update.
/// </summary>
public interface IAccessibilityManager  :IService
{
	/// <summary>
	/// set the focus od an element in the manager
	/// </summary>
	void SetFocus (IAccessibilityFocusableElement element);
	/// <summary>
	/// Removes the element from focus manager.
	/// </summary>
	void RemoveFromFocusManager (IAccessibilityFocusableElement element);
	/// <summary>
	/// Adds an element from focus manager.
	/// </summary>
	void AddToFocusManager (IAccessibilityFocusableElement element);
	/// <summary>
	/// Get the current focus of the manager.
	/// </summary>
	IAccessibilityFocusableElement GetFocus ();
	void Update ();
}
