/*
 * Lays out a row of achievement plates from four template children named AchievementPlate1 to
 * AchievementPlate4. Mount places the first three templates, then adds clones for any plates
 * beyond four, and puts the fourth template last. It records the x of that last plate in
 * totalWidth. Clones alternate between the third template, for even positions, and the second
 * template, for odd ones.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Dreamland/AchievementsScreen/AchievementShelf")]
public class AchievementShelf : MonoBehaviour {

	public AchievementPlate[] sourcePlates;
	
	public float totalWidth;

	public virtual void Awake () {
		
		useGUILayout = false;

		sourcePlates = new AchievementPlate[4];
		
		for (int i = 0; i < 4; i++ ) sourcePlates[i] = GOTools.GetFromChild(this.gameObject, "AchievementPlate" + (i + 1) , typeof(AchievementPlate)) as AchievementPlate;
		
	}
	
	public virtual void Mount(int numPlates, int startIndex){
		
		AchievementPlate plate = null;
		
		float position = 0;
	
		int i;
		
		for (i = 0; i < sourcePlates.Length - 1; i++) {
		
			plate = sourcePlates[i];
			
			plate.SetX(position);
			
			position += plate.GetWidth();
			
			plate.SetIndex(startIndex + i);

		}

		// Example with numPlates 6 and startIndex 0: templates 0 to 2 go to x 0, 230 and 460, and
		// clones at positions 3 and 4 go to 690 and 920. i ends at 5, so the last template goes to
		// x 1150 with index 5, and totalWidth is 1150. With numPlates of 4 or fewer, this loop is
		// skipped and all four templates are still shown.
		for (i = 3; i < (numPlates - 1); i++) {
		
			plate = this.CreatePlate(i);

			plate.SetX(position);
			
			position += plate.GetWidth();
			
			plate.SetIndex(startIndex + i);

		}

		sourcePlates[3].SetX(position);
		sourcePlates[3].SetIndex(startIndex + i);

		totalWidth = position;
		
	}
	
	public virtual AchievementPlate CreatePlate(int index){

		GameObject go = null;

		AchievementPlate plate = null;

		if ( index % 2 == 0 ) go = Instantiate(sourcePlates[2].gameObject) as GameObject;
		else go = Instantiate(sourcePlates[1].gameObject) as GameObject;
		
		plate = go.GetComponent(typeof(AchievementPlate)) as AchievementPlate;
		plate.transform.parent = this.transform;
		
		return plate;
		
	}
	
}
