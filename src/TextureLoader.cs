/*
 * Loads from Resources; the result is null when the asset is missing or is not a Texture.
 */
using UnityEngine;

public class TextureLoader : IService, ITextureLoader {
	public TextureLoader () {
		
	}
	
	public Texture Load(string filePath) {
		return Resources.Load(filePath) as Texture;
	}
}
