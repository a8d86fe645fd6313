/*
 * Lazily created singleton that loads textures from Resources under Constants.RESOURCE_IMAGE_PATH;
 * a missing asset or one that is not a texture yields null.
 */
using UnityEngine;

public class GUILibrary
{
	
	protected static GUILibrary _Instance = null;
	
	public static GUILibrary Self
	{
		get
		{
			if(_Instance == null) _Instance = new GUILibrary();
			return _Instance;
		}
	}	
	
	public Texture LoadTexture(string fileName)
	{
		return Resources.Load(Constants.RESOURCE_IMAGE_PATH + fileName) as Texture;
    }
}
