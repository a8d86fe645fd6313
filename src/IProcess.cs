using UnityEngine;

/// <summary>
///	A Process interface for any possible processus.
/// </summary>
public interface IProcess
{
	/// <summary>
	/// Initializes the instance of an IProcess.
	/// </summary>
	void Initialize();

	/// <summary>
	/// Update this IProcess instance.
	/// </summary>
	void Update();

	/// <summary>
	/// Destroy this IProcess instance.
	/// </summary>
	void Destroy();
}
