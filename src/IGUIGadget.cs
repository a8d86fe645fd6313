/*
 * Base contract for GUI elements: transform, write-only tint, components attached by type, and
 * teardown.
 */
using UnityEngine;

/// <summary>
///	base interface of GUI classes
/// </summary>
public interface IGUIGadget
{
	string ID{ get; set; }
	Vector3 Position { get; set; }
	Quaternion Rotation { get; set; }
	Vector3 Scale { get; set; }
	Color Color { set; }
	
	object AttachComponent (System.Type componentType);
	
	void Destroy ();
}
