/*
 * Full-screen movie overlay in the 2D tree. It attaches itself to Root2D when created and
 * stretches its MovieTexture over the whole screen when drawn. It removes itself when Space is
 * pressed, dispatching EVENT_DESTROY first so listeners can react. It keeps the same position,
 * angle, scale and centre state as Sprite, but drawing ignores the world matrix and the rectangle.
 */
using UnityEngine;

using EventSystem;

public class VideoFullScreen : Element2D {

	protected MovieTexture _MainTexture;
	protected Vector2 _Position = new Vector2();
	protected float _Angle = 0;
	protected Vector2 _Scale = new Vector2(1.0f,1.0f);
	protected Vector2 _Center = new Vector2();
	protected bool _scaleChanged = false; //to eliminate flickering in draw.
	protected bool _angleChanged = false; //to eliminate flickering in draw.	
	protected bool _Over = false;
	protected bool _Clicked = false;
	protected bool _Visible = true;
	protected Matrix4x4 _LocalMatrix = new Matrix4x4();
	private Rect _Rectangle = new Rect(0, 0, 1, 1);

	public VideoFullScreen()
	{
		Root2D.Self.AddChild(this);
		UpdateMatrix();
	}
	
	public MovieTexture MainTexture
	{
		get
		{
			return _MainTexture;
		}
		set
		{
			_MainTexture = value;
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
		
		// Same matrix chain as Sprite: world equals local times parent world, with the children
		// refreshed recursively.
		_LocalMatrix = Matrix4x4.TRS(new Vector3(X,Y,0), Quaternion.Euler(new Vector3(0,0,_Angle)), Vector3.one);
		
		if(Parent == null) _WorldMatrix = _LocalMatrix;
		else _WorldMatrix = _LocalMatrix * Parent.WorldMatrix;
		
		foreach(IElement2D child in _Elements) child.UpdateMatrix();
		
	}
	
	public void UpdateRectangle()
	{
		// The rectangle uses the movie's own pixel size, offset by -Center; Draw does not read it.
		if(MainTexture == null) _Rectangle = new Rect(-CenterX,-CenterY,1,1);
		else _Rectangle = new Rect(-CenterX,-CenterY,MainTexture.width,MainTexture.height);
	}
	
	public override void Update()
	{
		// Nothing happens without a movie: there is no Space check and no child update.
		if(MainTexture == null) return;
		
		// GetKeyDown is true only on the frame the key goes down, so one press destroys the
		// overlay once; its children still update this frame after it detaches.
		if(Input.GetKeyDown(KeyCode.Space)){
			this.Destroy();
		}
		
		base.Update();		
	}
	
	public virtual void UpdateVisibility()
	{
		
	}
	
	public override void Draw()
	{
		
		if(!_Visible) return;
		
		if(_MainTexture != null)
		{
			
			// Drawn in screen space under the current GUI.matrix, covering 0,0 to Screen.width by
			// Screen.height whatever X, Y or the angle hold.
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), _MainTexture, ScaleMode.StretchToFill);
			
		}
		
		base.Draw();
	
	}

	public override void Destroy()
	{
		
		// Dispatched before detaching, while Parent is still set; unlike Element2D.Destroy, this
		// does not destroy the children.
		DispatchEvent(Constants.EVENT_DESTROY);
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
	
	/// <summary>
	/// m03 and m13 are the translation part of the world matrix, for example 30 and 40 for an
	/// element at (30,40) under Root2D.
	/// </summary>
	public float GetGlobalX()
	{
		return _WorldMatrix.m03;
	}
	
	public float GetGlobalY()
	{
		return _WorldMatrix.m13;
	}
}
