/*
 * Contract for serializable 2D scene elements arranged in a parent-child tree, each with a world
 * matrix and per-frame Update and Draw, plus child management, teardown and matrix recalculation.
 */
using UnityEngine;

/// <summary>
/// Interface for handle the principal of an 2 dimention element on the scene.
/// </summary>
public interface IElement2D : ISerializableElement
{
	IElement2D Parent{ get; set; }
    Matrix4x4 WorldMatrix { get; set; }

	/// <summary>
	/// Update this instance.
	/// </summary>
    void Update();
	
	/// <summary>
	/// Draw this Element2D instance.
	/// </summary>
    void Draw();
	
	/// <summary>
	/// Adds the child of the element 2D.
	/// </summary>
	/// <param name="element">Element.</param>
	void AddChild(IElement2D element);
	
	/// <summary>
	/// Removes the child.
	/// </summary>
	/// <param name="element">Element.</param>
	void RemoveChild(IElement2D element);
	
	/// <summary>
	/// Destroy this instance.
	/// </summary>
	void Destroy();
	
	/// <summary>
	/// Updates the matrix.
	/// </summary>
    void UpdateMatrix();
}
