/*
 * Service for saving typed user values under variable names and loading them back by the same
 * names.
 */
using UnityEngine;

public interface IUserDataLoader : IService {

	/// <summary>
	/// Load the specified data from the path.
	/// </summary>
	/// <typeparam name="T">The type of the data expected (default is a string)</typeparam>
	/// <param name="varName">Variable name.</param>
	T Load<T>(string varName);
    void Save<T>(string varName, T obj);
}
