/*
 * Base node of a retained 2D GUI tree. Each element keeps a child list and a parent link, passes
 * Update and Draw down to its children, and holds a world matrix that subclasses compute in
 * UpdateMatrix. AddChild and RemoveChild keep both ends of the parent link in step and refresh the
 * child's matrix. Destroy tears down the subtree depth first, then detaches the element. A static
 * map keyed by class name lets one element per class be looked up through GetSingleton.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using EventSystem;

public class Element2D : EventDispatcher, IElement2D, ISerializableElement
{

	protected IElement2D _Parent;
	protected Matrix4x4 _WorldMatrix;
	protected static Dictionary<string, IElement2D> _ElementSingletons = new Dictionary<string, IElement2D>();
	public static int ElementCount = 0;
	protected string ElementName = string.Empty;
	protected List<IElement2D> _Elements = new List<IElement2D>();
	
	public Element2D()
	{
		// Names run Element0, Element1 and so on, counted across all subclasses; InputTextField
		// builds its GUI control name from this.
		ElementName = "Element" + ElementCount;
		ElementCount++;
	}
	
	protected static void AddToSingleton(string className, IElement2D element)
	{
		// The first element registered under a class name is kept, and later registrations are
		// ignored; GetSingleton returns null when the name is absent.
		if(_ElementSingletons.ContainsKey(className)) return;
		
		_ElementSingletons[className] = element;
	}
	
	protected static void RemoveToSingleton(IElement2D element)
	{
		if(_ElementSingletons.ContainsValue(element)) _ElementSingletons.Remove(element.GetType().Name);
	}
	
	public static IElement2D GetSingleton(string className)
	{
		if(!_ElementSingletons.ContainsKey(className)) return null;
		return _ElementSingletons[className];
	}
	
	public IElement2D Parent
	{
		get
		{
			return _Parent;
		}
		set
		{
			_Parent = value;
		}
	}
	
	public Matrix4x4 WorldMatrix
	{
		get
		{
			return _WorldMatrix;
		}
		set
		{
			_WorldMatrix = value;
		}
	}
	
	public virtual void Draw()
	{
		try
		{
			foreach(IElement2D element in _Elements) element.Draw();
		}
		catch(Exception){}
	}
	
	public virtual void Update()
	{
		try
		{
			// Iterates over a copy, so a child may add or remove itself or its siblings during its
			// own update.
			foreach(IElement2D element in _Elements.ToArray()) element.Update();
		}
		catch(Exception){}
	}
	
	public virtual void UpdateMatrix()
	{
	}
	
	public void AddChild(IElement2D element)
	{
		
		_Elements.Add(element);
		
		if(element.Parent != null) element.Parent.RemoveChild(element);
		element.Parent = this;
		element.UpdateMatrix();
		
	}
	
	public void RemoveChild(IElement2D element)
	{
		
		_Elements.Remove(element);
		element.Parent = null;
		element.UpdateMatrix();
		
	}
	
	public virtual void Destroy()
	{
		Clear();
		if(Parent != null) Parent.RemoveChild(this);
		RemoveToSingleton(this);
	}
	
	public void Clear()
	{

		// Copied first because each child's Destroy removes that child from this list.
		IElement2D[] chlidren = _Elements.ToArray();		
		foreach(IElement2D child in chlidren) child.Destroy();
		
	}
	
	public virtual string Serialize()
	{		
		return this.ToString();
	}
	
	public virtual void UnSerialize(string str)
	{		
	}
}
