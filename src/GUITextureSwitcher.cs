/*
 * Swaps a GUITexture's image by index into textures. SetMainTexture restores the image it had at
 * Start.
 */
using UnityEngine;

public class GUITextureSwitcher:MonoBehaviour
{
	public Texture mainTexture;
	public Texture[] textures;
	public virtual void Start()
	{
		mainTexture = guiTexture.texture;
	}
	public virtual void SetTexture(int index)
	{
		guiTexture.texture = textures[index];
	}
	public virtual void SetMainTexture()
	{
		guiTexture.texture = mainTexture;
	}
}
