/*
 * Unity entry point for the 2D tree: it updates Root2D every frame and draws it in OnGUI, clears
 * it when disabled, quits on Escape, and reads the screen pixels into a PNG on F12.
 */
using UnityEngine;
using EventSystem;

public class GUIManager : BaseBehaviour
{

	public void Start()
	{
		Initialize();		
	}
	
	protected virtual void Initialize()
	{}
	
	public virtual void Update()
	{
		
		Root2D.Self.Update();
		
		if(Input.GetKey(KeyCode.Escape)) Application.Quit();
		if(Input.GetKeyDown(KeyCode.F12)) 
		{
			Texture2D sshot = new Texture2D(Screen.width+120, Screen.height, TextureFormat.ARGB32, false);
			sshot.ReadPixels(new Rect(0,0,Screen.width+120,Screen.height), 0, 0, false);
			byte[] png = sshot.EncodeToPNG();
		}
		
	}
		
	public void OnGUI()
	{
		Root2D.Self.Draw();
	}

	public void OnDisable()
	{
		Root2D.Self.Clear();
	}
}
