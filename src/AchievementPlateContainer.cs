/*
 * Turns one plate into a pressable tile. Awake points its Button's press, release and
 * release-outside callbacks at this object's methods by name. SetIndex fetches the achievement at
 * that index and shows its icon when it is done, or a two-digit number when it is not. A press
 * fades a highlight in, and a release inside fades it out and sends OpenDetails with the item id
 * to the AchievementsScreen object. A release outside only fades the highlight out.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Dreamland/AchievementsScreen/AchievementPlateContainer")]
public class AchievementPlateContainer : MonoBehaviour {

	public string id;

	public int index;
	public Movie number0;
	public Movie number1;
	public Renderer image;
	public GameObject highlight;

    public AchievementItem item;

	bool focused;

	public virtual void Awake () {

		useGUILayout = false;

		this.enabled = false;

		Button button = this.gameObject.GetComponent("Button") as Button;

		// The callbacks are given as method-name strings, so renaming OnPress, OnRelease or
		// OnReleaseOutside means changing these strings too.
		button.receiver = this.gameObject;
		button.onPress = "OnPress";
		button.onRelease = "OnRelease";
		button.onReleaseOutside = "OnReleaseOutside";

	}
	
	public virtual void Start(){

	}	

	public virtual void OnPress(){

		FocusIn();
		
	}
	
	public virtual void OnRelease(){

		FocusOut();
		// item is only set by SetIndex, so this release relies on SetIndex having run for this
		// tile.
		GOTools.Send(GameObject.Find("AchievementsScreen"), "OpenDetails", item.id);
		SoundFX.Get("Tap").PlayOneShot();
		
	}

	public virtual void OnReleaseOutside(){

		FocusOut();
		
	}

	public virtual void SetIndex(int index){
		
        this.index = index;

        item = StatsManager.achievements.GetByIndex(index);
		
		if ( item.IsDone() ){

            GOTools.Hide(this.number0.gameObject);
			GOTools.Hide(this.number1.gameObject);

            GOTools.Show(this.image.gameObject);

			this.LoadImage();

		}else{

			GOTools.Show(this.number0.gameObject);
			GOTools.Show(this.number1.gameObject);

			this.PrintIndex();

			GOTools.Hide(this.image.gameObject);

		}	
		
	}

	public virtual void LoadImage(){

		this.image.material.mainTexture = Resources.Load("Achievements/Icons/" + item.icon) as Texture;
		
	}

	void PrintIndex(){
		
		// The label is 1-based and padded to two digits. For example, index 4 becomes "05", so
		// number0 goes to frame 0 and number1 to frame 5. Values above 99 show only their first
		// two digits.
		string index = (this.index + 1) + string.Empty;
		
		while (index.Length < 2) index = "0" + index;

		this.PrintNumber(this.number0, index.Substring(0,1));
		this.PrintNumber(this.number1, index.Substring(1,1));

	}

	void PrintNumber(Movie movie, string strChar){
		
		int number = int.Parse(strChar);
		
		movie.GoTo(number);
		
	}
	
	void FocusIn(){
		
		// The focused flag makes each highlight tween start once, even when press and release
		// events repeat.
		if ( this.focused ) return;
		
		this.focused = true;
		
		Tweener.AlphaTo(this.highlight, .7f, .1f, Curve.LINEAR).Start();

	}
	
	void FocusOut(){
		
		if ( !this.focused ) return;

		this.focused = false;
		
		Tweener.AlphaTo(this.highlight, 0, .1f, Curve.LINEAR).Start();

	}
}
