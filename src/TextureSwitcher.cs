/*
 * Swaps the renderer's texture by index or at random, or restores mainTexture, and records the
 * current and previous index. Awake applies a mainTexture set in the inspector or, if none is set,
 * adopts the renderer's current texture. It then disables the component.
 */
using UnityEngine;

[AddComponentMenu("DL/Comps/TextureSwitcher")]
public class TextureSwitcher : MonoBehaviour{
	public Texture[] textures;
	public Texture mainTexture;
	private Material mainMaterial;
	private int currentTexture;
	private int lastTexture;

    public virtual void Awake(){
        useGUILayout = false;
        currentTexture = 0;
        if(mainTexture == null)
            mainTexture = renderer.material.mainTexture;
        else
            renderer.material.mainTexture = mainTexture;
        enabled = false;
    }
	public virtual void SetTexture(int index){
		if(mainMaterial == null)
			mainMaterial = renderer.material;
		// A null slot is ignored, leaving the texture and both indices unchanged.
		if(textures[index] == null) 
			return;
		lastTexture = currentTexture;
		currentTexture = index;
		mainMaterial.mainTexture = textures[index];
	}
	public virtual void SetMainTexture(){
		if(mainMaterial == null) mainMaterial = renderer.material;
        mainMaterial.mainTexture = mainTexture;
    }
	public virtual void SetRandomTexture()
	{
		var index = Random.Range(0, textures.Length);
		// Rerolls to avoid the current index when there is more than one texture, and the previous
		// index when there are more than two. Example: with three textures, current 2 and last 0,
		// only 1 can result.
		while((index == currentTexture && textures.Length > 1) || (index == lastTexture && textures.Length > 2))
			index = Random.Range(0, textures.Length);
		SetTexture(index);
	}
	public virtual int GetCurrentTexture(){
		return currentTexture;
	}
}
