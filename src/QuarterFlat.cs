/*
 * A trigger volume that, unless the session is lost, tells the skater it entered a quarter flat at
 * this object's position.
 */
using UnityEngine;
using System;

[AddComponentMenu("DreamlandGame/Modules/QuarterFlat")]
[Serializable]
public class QuarterFlat : MonoBehaviour
{
	
	public virtual void  Awake ()
	{
		useGUILayout = false;
	}
	
	public virtual void  OnTriggerEnter (Collider collider)
	{
		if (Game.skater.sessionState == SessionState.LOST) {
			return;
		}
		// This matches the skate's collider, not the skater's cached collider used by the animal
		// triggers.
		if (collider == Game.skater.skate.collider) {
			Game.skater.EnterQuarterFlat (transform.position);
		}
	}
	
	public virtual void  OnTriggerExit (Collider collider)
	{
		if (Game.skater.sessionState == SessionState.LOST) {
			return;
		}
		if (collider == Game.skater.skate.collider) {
		}
	}
}
