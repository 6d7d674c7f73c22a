/*
 * Keeps one BlackFrame: the first instance is stored in the static field and passed to
 * GOTools.Retain, and any later one destroys its own game object.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Dreamland/BlackFrame")]
public class BlackFrame : MonoBehaviour {

	public static BlackFrame instance;

	public virtual void Awake(){
		
		if ( instance != null ) Destroy(this.gameObject);
		else {
			
			this.useGUILayout = false;
			
			instance = this;

			GOTools.Retain(this.gameObject);
			
		}
		
	}

}
