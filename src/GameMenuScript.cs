/*
 * Toggles the in-game menu on Escape and eases it toward a shown or hidden position every frame.
 * Static _show_hide holds the visibility. _flag records whether the button components for that
 * visibility are set up, so calling the static Hide from a button makes the next Update tear them
 * down.
 */
using UnityEngine;

public class GameMenuScript : MonoBehaviour {
	
	protected static bool _flag;
	protected static bool _show_hide = false;
	
	protected Vector3 showTarget = new Vector3(-0.0173585f, -0.002816125f, 0.02928213f);
	protected Vector3 hideTarget = new Vector3(-0.02413f, -0.002887058f, 0.02159203f);
	
	public static void Hide()
	{
		_show_hide = false;
		_flag = false;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Resetting _flag makes the branch below add or remove the buttons exactly once.
			_show_hide = !_show_hide;
			_flag = false;
		}
		
		if (_show_hide)
		{			
			gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, showTarget, 10.0f*Time.deltaTime);
			if (!_flag)
			{
				// Buttons are added on show and destroyed on hide, so they exist only while the
				// menu is shown.
				GameMenuBtScript bt = GameObject.Find("gm0").AddComponent<GameMenuBtScript>();
				bt.Function = "SAVE";
				
				GameMenuBtScript bt2 = GameObject.Find("gm1").AddComponent<GameMenuBtScript>();
				bt2.Function = "EXIT";
				
				_flag = true;
			}
		}
		else
		{
			gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, hideTarget, 10.0f*Time.deltaTime);
			if (!_flag)
			{
				Object.Destroy(GameObject.Find("gm0").GetComponent<GameMenuBtScript>());
				Object.Destroy(GameObject.Find("gm1").GetComponent<GameMenuBtScript>());
				_flag = true;
			}
		}
	}
}
