/*
 * Shows a bobbing down-arrow while the player is inside this object's collider. When accessibility
 * is active, pressing and releasing Down inside that area changes the room to NextStateName.
 */
using UnityEngine;

public class ArrowDownScript : MonoBehaviour 
{
	
	public static float Speed;
	public string NextStateName = "State_Sgabuzzino";
	
	protected Vector3 _originalPosition;
	protected GameObject _playerRef;
	
	/// <summary>
	/// Set on key-down only while inside and cleared on leaving, so both the press and the release
	/// must happen within the area.
	/// </summary>
	protected bool _wasDown;
	
	// Use this for initialization
	void Start () 
	{
		_playerRef = GameObject.Find("Player");
		_originalPosition = gameObject.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (gameObject.collider.bounds.Contains(_playerRef.transform.position))
		{
			gameObject.renderer.enabled = true;
			// Bobs along local z around the stored position, with an amplitude of 1/30 unit.
			gameObject.transform.localPosition = new Vector3(
				_originalPosition.x,
			_originalPosition.y,
			_originalPosition.z + Mathf.Cos(Time.time*5.0f)/30.0f );
			CheckInput();
		}
		else
		{
			_wasDown = false;
			gameObject.renderer.enabled = false;
		}
	}
	
	
	protected void CheckInput()
	{
		if (!AccessibilityManager.Active)
			return;
		
		if (Input.GetKeyDown(KeyCode.DownArrow))
			_wasDown = true;
		
		if (Input.GetKeyUp(KeyCode.DownArrow))
		if (_wasDown)
		{
			Debug.Log("ARROW");
			TimeOdissey.Self.ChangeRoomState(NextStateName);
		}
	}
}
