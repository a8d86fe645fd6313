/*
 * GUI element built from an image file and an inner rectangle of it, with border and size factors.
 */
using UnityEngine;

public interface IGUIScale9 : IGUIGadget
{
	float BorderFactor { get; set; }
	float SizeFactor { get; set; }
	/// <summary>
	/// Load with specified imageFileName and imageInnerRectangle.
	/// </summary>
	/// <param name="imageFileName">Image file name.</param>
	/// <param name="imageInnerRectangle">Image inner rectangle.</param>
	void CreateFromImage (string imageFileName, Rect imageInnerRectangle);
}
