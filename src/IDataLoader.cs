/*
 * Service contract for reading a file into a typed object, as ScriptManager does for its alias
 * table.
 */
using UnityEngine;

public interface IDataLoader : IService {

	/// <summary>
	/// Load the specified data from the path.
	/// </summary>
	/// <typeparam name="T">The type of the data expected (default is a string)</typeparam>
	/// <param name="filePath">File path.</param>
	T Load<T>(string filePath);
}
