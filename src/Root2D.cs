/*
 * Lazily created root of the 2D element tree, with an identity world matrix that every child
 * builds on.
 */
using UnityEngine;

public class Root2D : Element2D {
	
	protected static Root2D _Instance = null;
	
	public static Root2D Self
	{
		get
		{
			if(_Instance == null) _Instance = new Root2D();
			return _Instance;
		}
	}
	
	public Root2D()
	{
		WorldMatrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.Euler(0,0,0), new Vector3(1,1,1));
	}
}
