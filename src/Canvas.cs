using UnityEngine;

/// <summary>
/// Makes the textures the sprinkle canvases paint into.
/// </summary>
public static class Canvas
{
	/// <summary>
	/// A new fully transparent ARGB32 texture of the given size. Unless allowReadWrite is set, its
	/// pixels are uploaded and no longer readable, as for a texture only drawn on the GPU.
	/// </summary>
	public static Texture2D CreateCanvasTexture(int width, int height, bool allowReadWrite)
	{
		Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		texture.name = "SprinklesCanvas";

		Color[] pixels = new Color[width * height];
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = Color.clear;
		}
		texture.SetPixels(pixels);
		texture.Apply(false, !allowReadWrite);

		return texture;
	}
}
