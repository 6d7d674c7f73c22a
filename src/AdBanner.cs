/*
 * Shows one tile of an 18-tile ad sheet on a renderer, which stays hidden from Awake until Reset
 * runs. Reset acts only once: with Loader.useLocalSponsorImage set it keeps the material's current
 * texture, otherwise it uses Loader.adSheet or leaves the renderer hidden. SetTexture then scales
 * and offsets the UVs so the tile chosen by type fills the renderer.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("AcmeWorks/AdBanner")]
public class AdBanner : MonoBehaviour
{
	
	public Renderer imgRenderer;
	public int type = 0;
	public bool reseted;
	
	public void Awake()
	{
		useGUILayout = false;
		imgRenderer.enabled = false;
	}

	public void Start ()	{
	}
	
	public void Reset ()	{
		
		// The reseted flag makes every call after the first a no-op.
		if (reseted)	return;
		reseted = true;
		
		if (Loader.useLocalSponsorImage)	{
			
			SetTexture(null);
			return;
			
		}
		
		if (Loader.adSheet != null)
			SetTexture(Loader.adSheet);
		else
			imgRenderer.enabled = false;
	}
	
	public void SetTexture (Texture tex)	{
		
		if (tex != null)
			imgRenderer.material.mainTexture = tex;
		
		imgRenderer.enabled = true;
		
		float rows = 6.0f;
		float columns = 3.0f;
		
		// type counts tiles from 1, so type 1 is tile index 0.
		float imageIndex = type - 1;
		
		float total = 18.0f;
		
		// Scales are 1/3 wide by 1/6 tall, so the sheet is three tiles across and six down.
		float cx = 1.0f / columns;
		float cy = 1.0f / rows;
		
		imgRenderer.material.mainTextureScale = new Vector2(cx, cy);
		
		int x = Mathf.FloorToInt(imageIndex % columns);
		// UV rows count up from the bottom, so index 0 lands in the top row: type 5 gives index 4,
		// x = 4 % 3 = 1, y = floor(17/3) - floor(4/3) = 5 - 1 = 4, offset (1/3, 4/6).
		int y = Mathf.FloorToInt((total - 1) / columns) - Mathf.FloorToInt(imageIndex / columns);
		
		imgRenderer.material.mainTextureOffset = new Vector2(cx * x, cy * y);
		
	}

}
