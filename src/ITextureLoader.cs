/*
 * Service loading a texture from a file path.
 */
using UnityEngine;

/// <summary>
/// Interface for Loader of texture
/// </summary>
public interface ITextureLoader : IService
{
	Texture Load (string filePath);
}
