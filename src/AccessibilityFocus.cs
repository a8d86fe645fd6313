/*
 * Keeps a list of focusable elements and moves a single keyboard focus among them. UpdateFocus
 * reads an AccessibilityKeyboard: Tab cycles through the elements in screen order, the arrow keys
 * jump to the nearest element on that side, and Ok activates the focused one. _currentIndex and
 * _currentElement are shared by every method. SetCurrent is the one place that changes the
 * IsCurrent flags: it clears the old element's flag before setting the new one's. The
 * CurrentElement getter focuses the element at _currentIndex if nothing is focused yet.
 */
using System.Collections.Generic;

using UnityEngine;

public class AccessibilityFocus {
	
	/// <summary>
	/// Position in _elements, not tied to an element, so it can point elsewhere after a removal or
	/// a sort; SetCurrent checks it against Count before using it.
	/// </summary>
	protected int _currentIndex;
	protected IAccessibilityFocusableElement _currentElement;
	protected List<IAccessibilityFocusableElement> _elements = new List<IAccessibilityFocusableElement>();	
	
	public AccessibilityFocus() {
		
	}
	
	public void AddElement(IAccessibilityFocusableElement element){
		// A duplicate add is ignored, so each element is in the list at most once.
		if (_elements.Contains(element)) return;
		_elements.Add(element);
	}
	
	public void RemoveElement(IAccessibilityFocusableElement element){
		_elements.Remove(element);
		// Only the element reference is cleared here; _currentIndex is left as it is, so the next
		// SetCurrent focuses whatever element now sits at that position.
		if (_currentElement != null && _currentElement == element) {
			_currentElement.IsCurrent = false;
			_currentElement = null;
		}
	}
	
	public int GetElementsCount(){
		return _elements.Count;
	}
	
	public void UpdateFocus(AccessibilityKeyboard keyboard){
		// This Ok check and the one further down both see the same key press. With one element, a
		// single Ok both focuses it and calls its OnAccessibilityKeyOk.
		if (keyboard.OnOk() && _elements.Count==1) {
			Debug.Log ("Seleziono l'unico elemento attivo");
			_currentIndex = 0;
			SetCurrent();
		}
		
		if (keyboard.OnTab()) {
			// The list is sorted again before the index moves, so Tab steps through the current
			// screen order even if elements were added or moved.
			_elements.Sort( new System.Comparison<IAccessibilityFocusableElement>(ComparisonByPos));
			_currentIndex++;
			// The index wraps around, e.g. with 3 elements, index 2 becomes 3 and then 0. With no
			// elements it stays at 0 and SetCurrent does nothing.
			if ( _currentIndex >= _elements.Count ) _currentIndex = 0;
			SetCurrent();
		}
		
		if (keyboard.OnLeft()) {
			MoveLeft();
		}
		
		if (keyboard.OnRight()) {
			MoveRight();
		}
		
		if (keyboard.OnUp()) {
			MoveUp();
		}
		
		if (keyboard.OnDown()) {
			MoveDown();
		}
		
		if (keyboard.OnOk()) {
			// Reading CurrentElement can itself focus an element if none was focused.
			if (CurrentElement == null) return;
			CurrentElement.OnAccessibilityKeyOk();
		}
	}
	
	public void SetCurrent() {
		if (_currentElement != null) _currentElement.IsCurrent = false;
		// If the index is out of range, the previous element has lost its flag but is still held
		// in _currentElement.
		if (_currentIndex >= _elements.Count) return;
		if (_elements.Count==0) return;
		_currentElement = _elements[_currentIndex];
		_currentElement.IsCurrent = true;
	}
	
	public void SetCurrent(IAccessibilityFocusableElement element) {
		// An element that is not in the list is ignored, and focus does not change.
		if (_elements.Contains(element)) {
			_currentIndex = _elements.IndexOf(element);
			SetCurrent();
		}
	}
	
	public void SetCurrentToFirst() {
		_currentIndex = 0;
		SetCurrent();
	}
	
	public IAccessibilityFocusableElement CurrentElement { get {
		if (_currentElement == null) SetCurrent();
		return _currentElement; } }
	
	public void Clear() {
		// IsCurrent flags are not reset here and elements are not disabled; DisableAndClear does
		// the disabling first.
		_currentElement = null;
		_currentIndex = 0;
		_elements.Clear();
		_elements = new List<IAccessibilityFocusableElement>();
	}
	
	public void DisableAndClear() {
		// Looping over a copy keeps the loop valid even if Disable changes _elements.
		IAccessibilityFocusableElement[] elements = _elements.ToArray();
		foreach (IAccessibilityFocusableElement element in elements) element.Disable();
		Clear();
	}
	
	/// <summary>
	/// Candidates are elements with a strictly smaller x, so the focused element itself is
	/// excluded. They are sorted nearest first, and the nearest one gets focus. If there are no
	/// candidates focus stays put; if an exception occurs focus resets to the first element.
	/// </summary>
	protected void MoveLeft() {
		if (CurrentElement==null) SetCurrentToFirst();
		
		List<IAccessibilityFocusableElement> elements = new List<IAccessibilityFocusableElement>();
		try {
			foreach (IAccessibilityFocusableElement el in _elements)
			{
				if (el==null) continue;
				if (el==null || CurrentElement == null) continue;
				if (el.ScreenCoordinates.x < CurrentElement.ScreenCoordinates.x) elements.Add(el);
			}
			elements.Sort(CompareDistance);
			} catch (System.Exception err) {
			SetCurrentToFirst();
			Debug.Log ("error =" + err.Message);
		}
		if (elements.Count > 0) {
			SetCurrent(elements[0]);
		}
	}

	protected void MoveRight() {
		if (CurrentElement==null) SetCurrentToFirst();
		
		List<IAccessibilityFocusableElement> elements = new List<IAccessibilityFocusableElement>();
		try {
			foreach (IAccessibilityFocusableElement el in _elements) {
				if (el==null) continue;
				if (el==null || CurrentElement == null) continue;
				if (el.ScreenCoordinates.x > CurrentElement.ScreenCoordinates.x) elements.Add(el);
			}
			elements.Sort(CompareDistance);
		} catch (System.Exception err) {
			SetCurrentToFirst();
			Debug.Log ("error =" + err.Message);
		}

		if (elements.Count > 0) {
			SetCurrent(elements[0]);
		}
	}
	
	/// <summary>
	/// A larger y counts as up here; MoveDown uses a smaller y.
	/// </summary>
	protected void MoveUp() {
		if (CurrentElement==null) SetCurrentToFirst();
		
		List<IAccessibilityFocusableElement> elements = new List<IAccessibilityFocusableElement>();
		try {
			foreach (IAccessibilityFocusableElement el in _elements) {
				if (el==null) continue;
				if (el==null || CurrentElement == null) continue;
				if (el.ScreenCoordinates.y > CurrentElement.ScreenCoordinates.y) elements.Add(el);
			}
			elements.Sort(CompareDistance);
		} catch (System.Exception err) {
			SetCurrentToFirst();
			Debug.Log ("error =" + err.Message);
		}
		
		if (elements.Count > 0) {
			SetCurrent(elements[0]);
		}
	}
	
	protected void MoveDown() {
		if (CurrentElement==null) SetCurrentToFirst();
		
		List<IAccessibilityFocusableElement> elements = new List<IAccessibilityFocusableElement>();
		try {
			foreach (IAccessibilityFocusableElement el in _elements) {
				if (el==null) continue;
				if (el==null || CurrentElement == null) continue;
				if (el.ScreenCoordinates.y < CurrentElement.ScreenCoordinates.y) elements.Add(el);
			}
			elements.Sort(CompareDistance);
		} catch (System.Exception err) {
			SetCurrentToFirst();
			Debug.Log ("error =" + err.Message);
		}

		if (elements.Count > 0) {
			SetCurrent(elements[0]);
		}
	}
	
	/// <summary>
	/// Uses squared Euclidean distance to the focused element; skipping the square root keeps the
	/// same order. For example, with focus at (0,0), a at (3,4) scores 25 and b at (1,1) scores 2,
	/// so b sorts first.
	/// </summary>
	private int CompareDistance(IAccessibilityFocusableElement a, IAccessibilityFocusableElement b) {
		float aDist = Mathf.Pow(a.ScreenCoordinates.x-CurrentElement.ScreenCoordinates.x, 2) + Mathf.Pow(a.ScreenCoordinates.y-CurrentElement.ScreenCoordinates.y, 2);
		float bDist = Mathf.Pow(b.ScreenCoordinates.x-CurrentElement.ScreenCoordinates.x, 2) + Mathf.Pow(b.ScreenCoordinates.y-CurrentElement.ScreenCoordinates.y, 2);
		
		return (aDist >= bDist) ? 1 : -1;
	}
	
	public override string ToString() {
		string str = "  [FOCUS] ->"+_elements.Count+"<-";
		foreach (IAccessibilityFocusableElement el in _elements) {
			str+="\n     ->"+el+" "+((_currentElement==el) ? "<<<" : string.Empty);
		}
		return str;
	}
	
	/// <summary>
	/// The sort key is -x + 100*y, and a higher key sorts first, so a higher y wins unless the x
	/// gap is more than 100 times the y gap. At equal y, a smaller x sorts first: (10,2) scores 190
	/// and (50,2) scores 150. Null elements sort last.
	/// </summary>
	public static int ComparisonByPos(IAccessibilityFocusableElement a, IAccessibilityFocusableElement b) {
		if (a==null) return 1;
		if (b==null) return -1;
		
		bool bln = (-a.ScreenCoordinates.x + (a.ScreenCoordinates.y*100)) > (-b.ScreenCoordinates.x + (b.ScreenCoordinates.y*100));
		
		return bln ? -1 : 1;
	}
}
