/*
 * GUI element showing text with a size and named font.
 */
using UnityEngine;

/// <summary>
///	interface of the text gui componenent
/// </summary>
public interface IGUIText : IGUIGadget
{
	string Text { get; set; }
	float Size { get; set; }
	string FontName { get; set; }	
}
