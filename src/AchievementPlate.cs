/*
 * Places one achievement plate on a shelf and passes its achievement index on to the
 * AchievementPlateContainer in its children; every plate counts as 230 units wide for layout.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Dreamland/AchievementsScreen/AchievementPlate")]
public class AchievementPlate : MonoBehaviour {

	public virtual void Awake () {
		useGUILayout = false;
	}
	
	public virtual float GetWidth(){
		
		return 230;
		
	}

	/// <summary>
	/// Only x comes from the caller, while y and z are reset to 0, so every plate sits on the
	/// shelf's own baseline.
	/// </summary>
	public virtual void SetX(float pos){
		
		Vector3 localPosition = this.transform.localPosition;
		
		localPosition.x = pos;
		
		localPosition.y = 0;
		
		localPosition.z = 0;
		
		this.transform.localPosition = localPosition;
		
	}

	public virtual void SetIndex(int index){
		
		AchievementPlateContainer container = (AchievementPlateContainer)this.GetComponentInChildren(typeof(AchievementPlateContainer));

        container.SetIndex(index);
		
	}
	
}
