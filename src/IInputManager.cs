/*
 * Service reporting pointer position, speed, button states and hovered game object, refreshed by
 * Update.
 */
using UnityEngine;

public interface IInputManager  :IService
{
	bool IsOver (GameObject gameObject);
	GameObject GetOver ();
	
	bool IsMouseDown();
	bool IsMouseUp();
	bool IsMousePressing();
	
	Vector2 Position { get; }
	Vector2 Speed { get; }
	void Update ();
}
