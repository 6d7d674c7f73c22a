/*
 * Fades its GameObject in and out, starting fully transparent, and the shown flag makes repeated
 * Show or Hide calls do nothing.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Dreamland/LevelSelect/LevelSelectArrow")]
public class  LevelSelectArrow  : MonoBehaviour{
	public bool shown = false;
	
	
	
	public virtual void  Awake (){
		useGUILayout = false;
		
		// A zero duration makes the arrow invisible at once.
		Tweener.AlphaTo(this.gameObject, 0, 0, Curve.LINEAR).Start();
	}
	
	public virtual void  Show (){
		if (shown) {
			return;
		}
		shown = true;
		
		Tweener.AlphaTo(this.gameObject, 1, 0.3f, Curve.LINEAR).Start();
	}
	
	public virtual void  Hide (){
		if (!(shown)) {
			return;
		}
		shown = false;
		
		Tweener.AlphaTo(this.gameObject, 0, 0.3f, Curve.LINEAR).Start();
	}
}
