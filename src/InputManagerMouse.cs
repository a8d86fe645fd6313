/*
 * Update samples the input state: it raycasts from the main camera through the mouse, reads button
 * and first-touch edges, keeps a pressing flag, and computes per-update movement. The getters
 * return values from the last Update.
 */
using UnityEngine;

public class InputManagerMouse : IService, IInputManager {
	
	
	protected bool _isMouseDown;
	protected bool _isMouseUp;
	protected bool _isMousePressing;
	
	/// <summary>
	/// Result of the last raycast; IsOver and GetOver read it.
	/// </summary>
	protected RaycastHit _hit = new RaycastHit();
	
	protected Vector2 _lastPosition = Vector2.zero;
	protected Vector2 _speed = Vector2.zero;
	
	public InputManagerMouse() {
		
	}
	
	public bool IsMouseDown() { return _isMouseDown; }
	public bool IsMouseUp() { return _isMouseUp; }
	public bool IsMousePressing() { return _isMousePressing; }
	
	public bool IsOver(GameObject gameObject) {
		if (_hit.transform != null && _hit.transform.gameObject!=null) {
			if (_hit.transform.gameObject == gameObject) return true;
			// A hit on a direct child also counts as being over the parent.
			if (_hit.transform.parent!=null && _hit.transform.parent.gameObject == gameObject) return true;
			return false;
		}
		return false;
	}
	
	public GameObject GetOver() {
		if (_hit.transform != null && _hit.transform.gameObject!=null) {
			return _hit.transform.gameObject;
		}
		return null;
	}
	
	public Vector2 Position { get {
		return (Vector2)Input.mousePosition;
		} }
	
	public Vector2 Speed { get {
		return _speed;
		} }
	
	public void Update() {
		if (Camera.main == null) return;
		
		Ray ray = Camera.main.ScreenPointToRay(Position);
		
		Physics.Raycast(ray, out _hit);
		
		_isMouseUp = Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2);
		_isMouseDown = Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2);
		
		// The first touch's Began and Ended phases count as mouse down and up.
		if (Input.touchCount > 0) {
			if (Input.touches[0].phase == TouchPhase.Began){_isMouseDown = true;}
			if (Input.touches[0].phase == TouchPhase.Ended) {_isMouseUp = true;}
		}
		
		// Pressing stays true from a down until an up.
		if (_isMouseDown) _isMousePressing = true;
		if (_isMouseUp) _isMousePressing = false;
		
		// Movement since the last Update, e.g. from (100,50) to (103,48) gives (3,-2).
		_speed = Position - _lastPosition;
		_lastPosition = Position;
	}
}
