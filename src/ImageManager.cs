using System.IO;
using UnityEngine;

/// <summary>
/// Saves textures to PNG files and loads them back, and renders a camera's view into a texture.
/// </summary>
public static class ImageManager
{
	/// <summary>
	/// Loads the texture saved as Path.Combine(directory, fileName); null when there is no such
	/// file or it is not an image.
	/// </summary>
	public static Texture2D LoadTextureFromDisk(string directory, string fileName)
	{
		string path = Path.Combine(directory, fileName);
		if (!File.Exists(path))
		{
			return null;
		}

		Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
		if (!texture.LoadImage(File.ReadAllBytes(path)))
		{
			Debug.LogError("ImageManager: not an image: " + path);
			Object.Destroy(texture);
			return null;
		}
		texture.name = fileName;
		return texture;
	}

	/// <summary>
	/// Writes the texture as a PNG to Path.Combine(directory, fileName), creating the directory
	/// when needed and replacing an older file.
	/// </summary>
	public static void SaveTextureToDisk(string directory, string fileName, Texture2D texture)
	{
		if (texture == null)
		{
			Debug.LogError("ImageManager: no texture to save as " + fileName);
			return;
		}

		Directory.CreateDirectory(directory);
		File.WriteAllBytes(Path.Combine(directory, fileName), texture.EncodeToPNG());
	}

	/// <summary>
	/// Renders the camera once into a new texture of the given size.
	/// </summary>
	public static Texture2D RenderToTexture(Camera camera, int width, int height, TextureFormat format)
	{
		RenderTexture renderTexture = new RenderTexture(width, height, 24);
		RenderTexture previousActive = RenderTexture.active;
		RenderTexture previousTarget = camera.targetTexture;

		camera.targetTexture = renderTexture;
		camera.Render();

		RenderTexture.active = renderTexture;
		Texture2D texture = new Texture2D(width, height, format, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();

		camera.targetTexture = previousTarget;
		RenderTexture.active = previousActive;
		Object.Destroy(renderTexture);

		return texture;
	}
}
