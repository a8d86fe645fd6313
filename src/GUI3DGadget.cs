/*
 * Base of the 3D gadgets: owns the gadget's game object and maps the IGUIGadget members onto it.
 */
using UnityEngine;

public class GUI3DGadget : IGUIGadget
{
	/// <summary>
	/// Created in the constructor, so each gadget owns its own empty object from the start until
	/// Destroy is called.
	/// </summary>
	protected GameObject _gameObject;

	public GUI3DGadget()
	{
		_gameObject = new GameObject();
	}

	public GameObject GameObject
	{
		get { return _gameObject; }
	}

	public string ID
	{
		get { return _gameObject.name; }
		set { _gameObject.name = value; }
	}

	/// <summary>
	/// Position, Rotation and Scale are all local, so they are relative to whatever parent the
	/// object has been given.
	/// </summary>
	public Vector3 Position
	{
		get { return _gameObject.transform.localPosition; }
		set { _gameObject.transform.localPosition = value; }
	}

	public Quaternion Rotation
	{
		get { return _gameObject.transform.localRotation; }
		set { _gameObject.transform.localRotation = value; }
	}

	public Vector3 Scale
	{
		get { return _gameObject.transform.localScale; }
		// The transform is written first, so subclass hooks that override UpdateScale see the new
		// scale.
		set { _gameObject.transform.localScale = value; UpdateScale(); }
	}

	public Color Color
	{
		// Write-only. It sets the renderer's material colour and then calls the UpdateColor hook,
		// so the object needs a renderer.
		set { _gameObject.renderer.material.color = value; UpdateColor(); }
	}

	public object AttachComponent(System.Type componentType)
	{
		return _gameObject.AddComponent(componentType);
	}

	public void Destroy()
	{
		Object.Destroy(_gameObject);
	}

	protected virtual void UpdateScale()
	{
	}

	protected virtual void UpdateColor()
	{
	}
}
