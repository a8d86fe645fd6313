/*
 * A lazily created singleton that, on each Update while the static Active flag is true, polls the
 * mouse and keyboard helpers and raises the matching static events. It also hands the keyboard
 * helper to the focus tracker so focus can move. The three helpers are static, so all instances
 * share them and each construction replaces them.
 */
using UnityEngine;

public class AccessibilityManager : IService, IAccessibilityManager
{
	// PUBLIC MEMBERS / PROPERTIES
	public static bool Active = true;
	
	// PROTECTED MEMBERS
	protected static AccessibilityManager   _Instance;
	
	/// <summary>
	/// Shared by every instance. Initialize replaces all three, so constructing another instance
	/// discards the current focus list.
	/// </summary>
	protected static AccessibilityMouse 	_mouse;
	protected static AccessibilityKeyboard 	_keyb;
	protected static AccessibilityFocus 	_focus;
	
	// CONSTRUCTORS
	public AccessibilityManager()
	{
		Initialize();
	}
	
	// EVENTS
	private static event EventManager.StandardEvent MOUSE_PRESSING;
	private static event EventManager.StandardEvent MOUSE_DOWN;
	private static event EventManager.StandardEvent MOUSE_UP;
	
	private static event EventManager.StandardEvent KEY_OK;
	
	// PUBLIC METHODS
	public static AccessibilityManager Self
	{
		get
		{ 		
			if(_Instance == null)
			{				 			
				// The constructor calls Initialize, so this first access also creates the three
				// helpers.
				_Instance = new AccessibilityManager();
			}			
			return _Instance; 			
		}
	}
	
	public static void ClearSingleton()
	{
		_focus.Clear();
		// The focus list is cleared before the instance is dropped. The next Self access builds a
		// fresh instance with new helpers.
		_Instance = null;
	}
	
	public void		Initialize()
	{
		// Inicializa los instrumentos
		_mouse = new AccessibilityMouse();
		_keyb = new AccessibilityKeyboard();
		_focus = new AccessibilityFocus();
	}

	public void 	Update()
	{
		if(!Active)
			return;
		
		// Mouse events come first, then focus moves, and only then is OK checked, so an OK handler
		// sees the focus already updated in the same Update.
		DispatchMouseEvents();
		DispatchFocusEvents();
	}

	public void Clear()
	{
		// elimina los elementos de focus manager
		_focus.Clear();
	}
	
	public void DisableAndClear()
	{
		_focus.DisableAndClear();	
	}
	
	// PROTECTED METHODS
	protected void DispatchMouseEvents()
	{		
		// The three checks are independent, so one Update can raise more than one mouse event.
		if (_mouse.OnPressing())
			Dispatch_MOUSE_PRESSED();
		if (_mouse.OnDown())
			Dispatch_MOUSE_DOWN();
		if (_mouse.OnUp())
			Dispatch_MOUSE_UP();		
	}
		
	protected void DispatchFocusEvents()
	{
		// Disparo en el focus manager
		_focus.UpdateFocus(_keyb);
		
		// Disparo Eventos de Teclado
		if (_keyb.OnOk())
			Dispatch_KEY_OK();		
	}	

	public void AddToFocusManager(IAccessibilityFocusableElement element)
	{
		// This also replaces the mouse and keyboard helpers, because Initialize rebuilds all
		// three.
		if(_focus == null)
			Initialize();
		_focus.AddElement(element);
	}
	
	public void RemoveFromFocusManager(IAccessibilityFocusableElement element)
	{
		if(_focus == null)
			Initialize();
		_focus.RemoveElement(element);
	}
	
	public void SetFocus(IAccessibilityFocusableElement element)
	{
		if(element != null)
			_focus.SetCurrent(element);
		else
			_focus.SetCurrentToFirst();
	}
	
	public IAccessibilityFocusableElement GetFocus()
	{
		return	_focus.CurrentElement;
	}
	
	// DEBUG - Accessor para debug
	public int GetElementsCount()
	{
		return _focus.GetElementsCount();	
	}
	
	public override string ToString ()
	{
		string s = string.Empty;
		
		s += _focus.ToString()+"\n";
		s += base.ToString();
		
		return 	s;		
	}

	// DISPATCH
	public void Dispatch_MOUSE_PRESSED()
	{
		// Raising is skipped when no handler is attached. The sender is this instance and the
		// argument is always null.
		if (MOUSE_PRESSING != null)
			MOUSE_PRESSING(this, null);	
	}
	
	public void Dispatch_MOUSE_DOWN()
	{
		if (MOUSE_DOWN != null)
			MOUSE_DOWN(this, null);	
	}
	
	public void Dispatch_MOUSE_UP()
	{
		if (MOUSE_UP != null)
			MOUSE_UP(this, null);	
	}
	
	public void Dispatch_KEY_OK()
	{
		if (KEY_OK != null)
			KEY_OK(this, null);	
	}
}
