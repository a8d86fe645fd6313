/*
 * Sprite whose texture is loaded by file name through GUILibrary; the MainTexture setter then
 * sizes the sprite to that texture.
 */
using UnityEngine;

public class Image : Sprite 
{
	public Image(string fileName)
	{		
		MainTexture = GUILibrary.Self.LoadTexture(fileName);
	}
}
