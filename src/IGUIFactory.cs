using UnityEngine;

/// <summary>
/// interface to handle the factory of GUI elements
/// </summary>
public interface IGUIFactory : IService
{
	/// <summary>
	/// Get this instance.
	/// </summary>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	T Get<T>() where T : IGUIGadget;
	
	/// <summary>
	/// Parent the specified child and parent.
	/// </summary>
	/// <param name="child">Child.</param>
	/// <param name="parent">Parent.</param>
	void Parent (IGUIGadget child, IGUIGadget parent);
}
