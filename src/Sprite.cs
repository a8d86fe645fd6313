/*
 * Textured, positioned 2D element that attaches itself to Root2D when created and draws its
 * texture under its world matrix. It turns mouse polling into enter, exit, down, pressing and up
 * callbacks, and the last three dispatch the Constants mouse events. Setting position, angle or
 * scale rebuilds the matrix chain. Setting size or centre rebuilds the drawing rectangle, which is
 * offset by -Center so that Center acts as the pivot inside the image.
 */
using UnityEngine;

using EventSystem;

public class Sprite : Element2D {

	protected Texture _MainTexture;
	protected Vector2 _Position = new Vector2();
	protected float _Angle = 0;
	protected Vector2 _Scale = new Vector2(1.0f,1.0f);
	protected Vector2 _Size = new Vector2(1.0f,1.0f);
	protected Vector2 _Center = new Vector2();
	protected bool _scaleChanged = false; //to eliminate flickering in draw.
	protected bool _angleChanged = false; //to eliminate flickering in draw.	
	protected bool _Over = false;
	protected bool _Clicked = false;
	protected bool _Visible = true;
	protected Matrix4x4 _LocalMatrix = new Matrix4x4();
	private Rect _Rectangle = new Rect(0, 0, 1, 1);

	public Sprite()
	{
		Root2D.Self.AddChild(this);
		UpdateMatrix();
	}
	
	public Texture MainTexture
	{
		get
		{
			return _MainTexture;
		}
		set
		{
			_MainTexture = value;
			// Assigning a texture resizes the sprite to the texture's pixel size and overwrites
			// any Width or Height set earlier; assigning null keeps the old size.
			if(_MainTexture != null) _Size = new Vector2(_MainTexture.width, _MainTexture.height);
			UpdateRectangle();
		}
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
			_angleChanged = true;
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
	
	public float ScaleX
	{
		get
		{
			return _Scale.x;
		}
		set
		{
			_Scale.x = value;
			_scaleChanged = true;
			UpdateMatrix();
		}
	}
	
	public float ScaleY
	{
		get
		{
			return _Scale.y;
		}
		set
		{
			_Scale.y = value;
			_scaleChanged = true;
			UpdateMatrix();
		}
	}
	
	public float Width
	{
		get
		{
			return _Size.x;
		}
		set
		{
			_Size.x = value;
			UpdateRectangle();
		}
	}
	
	public float Height
	{
		get
		{
			return _Size.y;
		}
		set
		{
			_Size.y = value;
			UpdateRectangle();
		}
	}
	
	public float CenterX
	{
		get
		{
			return _Center.x;
		}
		set
		{
			_Center.x = value;
			UpdateRectangle();
		}
	}
	
	public float CenterY
	{
		get
		{
			return _Center.y;
		}
		set
		{
			_Center.y = value;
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
			UpdateVisibility();
		}
	}
	
	public override void UpdateMatrix()
	{
		
		// World equals local times parent world, and the children then recompute in turn, so
		// moving a sprite moves its whole subtree. Example: at (10,20) under the identity Root2D,
		// m03 is 10 and m13 is 20, which GetGlobalX and GetGlobalY read back.
		_LocalMatrix = Matrix4x4.TRS(new Vector3(X,Y,0), Quaternion.Euler(new Vector3(0,0,_Angle)), Vector3.one/1);
		
		if(Parent == null) _WorldMatrix = _LocalMatrix;
		else _WorldMatrix = _LocalMatrix * Parent.WorldMatrix;
		
		foreach(IElement2D child in _Elements) child.UpdateMatrix();
		
	}
	
	public void UpdateRectangle()
	{
		if(MainTexture == null) _Rectangle = new Rect(-CenterX,-CenterY,1,1);
		else _Rectangle = new Rect(-CenterX,-CenterY,_Size.x,_Size.y);
	}
	
	public override void Update()
	{
		// Without a texture there is no hit area, and returning here also skips updating the
		// children.
		if(MainTexture == null) return;
		
		// Example: size 100x50, centre (50,25) and global position (200,100) give a hit rectangle
		// spanning x 150 to 250 and y 75 to 125.
		Rect checkRect = new Rect(-CenterX,-CenterY,_Size.x,_Size.y);
		checkRect.x += GetGlobalX();
		checkRect.y += GetGlobalY();
		
		// Input.mousePosition has its origin at the bottom left and GUI space at the top left, so
		// y is flipped: on a 600-pixel-high screen, mouse y 100 becomes 500.
		if(checkRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
		{
			
			if(!_Over)
			{
				OnMouseEnter();
				_Over = true;
			}
			
			if(Input.GetMouseButtonDown(0) && !_Clicked)
			{
				OnMouseDown();
				_Clicked = true;
			}
			
			if(Input.GetMouseButton(0) && _Clicked)
			{
				OnMousePressing();
			}
		}
		else if(_Over)
		{
			OnMouseExit();
			_Over = false;
		}
		
		// Checked outside the hit test, so a press that started on this sprite still ends with
		// OnMouseUp after the cursor has left it.
		if(Input.GetMouseButtonUp(0) && _Clicked)
		{
			OnMouseUp();
			_Clicked = false;
		}	
		
		base.Update();
		
	}
	
	public virtual void UpdateVisibility()
	{
		
	}
	
	public override void Draw()
	{
		
		if(!_Visible) return;
		
		if(MainTexture != null)
		{
			
			// GUI.matrix is global state, so it is saved and restored around the draw to keep
			// siblings unaffected.
			Matrix4x4 matrix = GUI.matrix;
			GUI.matrix = _WorldMatrix;
			// Scales about the element origin, and only once ScaleX or ScaleY has been set.
			if(_scaleChanged) GUIUtility.ScaleAroundPivot(_Scale, Vector2.zero); //done only if changed to eliminate flickering
			GUI.DrawTexture(_Rectangle, MainTexture);
			GUI.matrix = matrix;

		}
		
		base.Draw();
	
	}

	public override void Destroy()
	{
		// Only detaches from the parent; unlike Element2D.Destroy, it neither destroys the
		// children nor removes a singleton entry.
		if(Parent != null) Parent.RemoveChild(this);
	}

	protected virtual void OnMouseEnter()
	{
	}
	
	protected virtual void OnMouseExit()
	{
	}
	
	protected virtual void OnMouseDown()
	{
		DispatchEvent(Constants.EVENT_MOUSE_DOWN);
	}
	
	protected virtual void OnMouseUp()
	{
		DispatchEvent(Constants.EVENT_MOUSE_UP);
	}
	
	protected virtual void OnMousePressing()
	{
		DispatchEvent(Constants.EVENT_MOUSE_PRESS);
	}

	public float GetGlobalX()
	{
		return _WorldMatrix.m03;
	}
	
	public float GetGlobalY()
	{
		return _WorldMatrix.m13;
	}
}
