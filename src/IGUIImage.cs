/*
 * GUI element whose content is built from an image file.
 */
using UnityEngine;

public interface IGUIImage : IGUIGadget
{
	void CreateFromImage (string imageFileName);
}
