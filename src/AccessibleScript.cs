using UnityEngine;
using System;
using MVCScript;

public class AccessibleScript : ScriptInstance, IAccessibilityFocusableElement
{
	protected bool _Added = false;
	protected bool _addOnEnable = false;
	public bool AddToFocusManagerOnStart = true;
	protected bool _isCurrent = false;
	protected bool _enabledUpdate = true;

	public virtual void Start()
	{
		Initialize();
	}

	public virtual void Update()
	{
	}

	protected void Initialize()
	{
		/*
		 * Objects already inherit the proper component in the scene.
		 * This just adds it to the accessibility manager.
		 */
		if (!AddToFocusManagerOnStart) /* for special circumstances */
			return;
		AddToFocusManager();
	}

	public virtual void OnEnable()
	{
		if (_addOnEnable)
			AddToFocusManager();
	}

	public virtual void OnDisable()
	{
		_addOnEnable = _Added;
		RemoveFromFocusManager();
    }

	public void AddToFocusManager()
	{
		if (_Added)
			return;

		AccessibilityManager.Self.AddToFocusManager(this);

		_Added = true;
    }

    public void RemoveFromFocusManager()
    {
        if (!_Added)
            return;

        IsCurrent = false;
        AccessibilityManager.Self.RemoveFromFocusManager(this);

        _Added = false;
    }

    public virtual void OnAccessibilityMousePressing()
    {
    }

    public virtual void OnAccessibilityMouseDown()
    {
    }

    public virtual void OnAccessibilityMouseUp()
    {
    }

    public virtual void OnAccessibilityKeyOk()
    {
        Debug.Log("ACC"+Time.time);
    }

    public bool IsCurrent
    {
        get
        {
            return _isCurrent;
        }

        set
        {
            _isCurrent = value;
        }
    }

    /// <summary>
    /// Called while focus manager is checking for focusable elements on screen space.
    /// Returns the position of this object projected by the current main camera, or zero when disabled.
    /// Override this method to provide correct results if this method is being used.
    /// </summary>
    /// <value>The screen coordinates.</value>
    public virtual Vector2 ScreenCoordinates
    {
        get
        {
            try
            {
                if(!enabled){
                    return Vector3.zero;
                }
                if(gameObject == null){
                    return Vector2.zero;
                }
                return (Vector2) Camera.mainCamera.WorldToScreenPoint(gameObject.transform.position);
            }
            catch (Exception)
            {
                RemoveFromFocusManager();
                Destroy(this);
            }
            return Vector2.zero;
        }
    }

	public virtual void Disable(){
		_enabledUpdate = false;
	}

	public virtual void Enable(){
		_enabledUpdate = true;
	}
}
