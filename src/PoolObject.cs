/*
 * Wraps a pooled GameObject with an in-use flag. The object starts hidden; Activate shows it and
 * sends it "Reset", and Deactivate hides it again.
 */
using UnityEngine;

[System.Serializable]
public class PoolObject {
	public bool @using;
	public GameObject gameObject;
	
	public PoolObject (GameObject gameObject) {
		this.gameObject = gameObject;
		GOTools.Hide(gameObject);
		@using = false;
	}
	
	public virtual void Activate () {
		@using = true;
		GOTools.Show(gameObject);
		gameObject.SendMessage("Reset");
	}
	
	public virtual void Deactivate () {
		// Deactivating an object that is not in use does nothing.
		if(!@using) return;
		@using = false;
		GOTools.Hide(gameObject);
	}
}
