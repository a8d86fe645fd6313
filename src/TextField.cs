/*
 * Non-interactive text label in the same 2D tree. It attaches to Root2D when constructed and keeps
 * its own position and angle as Sprite does. It draws its GUIContent with GUI.Label inside a Width
 * by Height rectangle placed at its origin, under the world matrix. DrawTextField is the drawing
 * hook that InputTextField replaces with an editable area.
 */
using UnityEngine;

using EventSystem;

public class TextField : Element2D {
	
	protected Vector2 _Position = new Vector2();
	protected float _Angle = 0;
	protected int _Width = 100;
	protected int _Height = 100;
	protected GUIContent _TextContent;
	protected bool _Over = false;
	protected bool _Clicked = false;
	protected bool _Visible = true;
	
	public string DefaultText = string.Empty;
	public string CoordinateBasis = "Standard";
	public bool MultiLine = true;
	public int MaxLen = 200;
	public string Style = "TextArea";
	
	protected Rect _Rectangle = new Rect(0, 0, 1, 1);
	protected Matrix4x4 _LocalMatrix = new Matrix4x4();
	
	public TextField()
	{
		Root2D.Self.AddChild(this);
		UpdateMatrix();
		
		// DefaultText still holds its initial empty value when the constructor runs, so the
		// content starts empty; Draw rebuilds it from DefaultText only if it is null.
		if(_TextContent == null) _TextContent = new GUIContent(this.DefaultText);
	}
	
	public float Angle
	{
		get
		{
			return _Angle;
		}
		set
		{
			_Angle = value;
			UpdateMatrix();
		}
	}
	
	public float X
	{
		get
		{
			return _Position.x;
		}
		set
		{
			_Position.x = value;
			UpdateMatrix();
		}
	}
	
	public float Y
	{
		get
		{
			return _Position.y;
		}
		set
		{
			_Position.y = value;
			UpdateMatrix();
		}
	}
	
	public int Width
	{
		get
		{
			return _Width;
		}
		set
		{
			_Width = value;
			UpdateRectangle();
		}
	}
	
	public int Height
	{
		get
		{
			return _Height;
		}
		set
		{
			_Height = value;
			UpdateRectangle();
		}
	}
	
	public bool Visible
	{
		get
		{
			return _Visible;
		}
		set
		{
			_Visible = value;
		}
	}	
	
	public string Text
	{
		// Reads and writes go through _TextContent, so the property depends on the content created
		// in the constructor.
		get
		{
			return _TextContent.text;
		}
		set
		{
			_TextContent.text = value;
		}
	}
	
	public override void UpdateMatrix()
	{
		
		_LocalMatrix = Matrix4x4.TRS(new Vector3(X,Y,0), Quaternion.Euler(new Vector3(0,0,_Angle)), Vector3.one);
		
		if(Parent == null) _WorldMatrix = _LocalMatrix;
		else _WorldMatrix = _LocalMatrix * Parent.WorldMatrix;
		
		foreach(IElement2D child in _Elements) child.UpdateMatrix();
		
		// Also refreshes the rectangle, which stays at 0,0 in local space with the current Width
		// and Height.
		UpdateRectangle();
	}
	
	protected void UpdateRectangle()
	{
		
		_Rectangle = new Rect(0,0, Width,Height);
	}
	
	public override void Update()
	{	
		base.Update();	
	}
	
	public override void Draw()
	{
		
		if(!_Visible) return;
		
		if(_TextContent == null) _TextContent = new GUIContent(this.DefaultText);		
		DrawTextField();
		
		base.Draw();
	
	}
	
	protected virtual void DrawTextField()
	{
		
		// GUI.matrix is restored after the label is drawn so the transform does not leak into
		// siblings.
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = _WorldMatrix;
		GUI.Label(_Rectangle, _TextContent);
		GUI.matrix = matrix;		
	}
	
	protected virtual void OnMouseEnter()
	{
		Debug.Log("Enter");
	}
	
	protected virtual void OnMouseExit()
	{
		Debug.Log("Exit");
	}
	
	protected virtual void OnMouseDown()
	{
		Debug.Log("Down");
	}
	
	protected virtual void OnMouseUp()
	{
		Debug.Log("Up");
	}
}
