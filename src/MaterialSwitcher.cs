/*
 * Replaces the renderer's material by index or at random. Random.Range with int bounds excludes
 * the top, so any index from 0 to Length-1 can come up.
 */
using UnityEngine;

[AddComponentMenu("DL/Comps/MaterialSwitcher")]
public class MaterialSwitcher : MonoBehaviour
{
	public Material[] materials;
	public Renderer rendererCache;

    public virtual void Awake(){
        useGUILayout = false;
        rendererCache = renderer;
    }
	public virtual void SetMaterial(int index)
	{
		rendererCache.material = materials[index];
	}
	public virtual void SetRandomMaterial()
	{
		var index = Random.Range(0, materials.Length);
		SetMaterial(index);
	}
}
