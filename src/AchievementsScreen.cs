/*
 * Controls the achievements scene. Awake sets up the shared systems and schedules the
 * visit_achievements unlock for 1 second later. It also copies the shelf into a second row, at y
 * -100 against y 100, wires the back button and sets the scroll limits. Start splits every
 * achievement across the two shelves, centres them, shows the unlocked and total counts, plays the
 * main theme and starts a timed tracker event. Every frame, Update turns a drag into a target x,
 * clamps it, eases the container toward it and moves the foreground at 1.3 times that x.
 */
using System;
using System.Collections;

using UnityEngine;

using Boo.Lang;

[System.Serializable]
[AddComponentMenu("Dreamland/AchievementsScreen/AchievementsScreen")]
public class AchievementsScreen : MonoBehaviour {
	
	public AchievementShelf shelf1;
	public AchievementShelf shelf2;

	public float containerWidth;
	
	public GameObject wall;
	public GameObject container;
	public GameObject foreground;

	public AchievementDetails details;
	
	private Vector3 lastPosition;
	private float minX;
	private float maxX;
	private float position;
	
	public virtual void Awake(){
		
		useGUILayout = false;
		
		Dreamland.Init();
		InputHandler.Init();
		
		StartCoroutine(this.DoAchievement());
		
		this.details = GOTools.Get("Details", "AchievementDetails") as AchievementDetails;

		wall       = GameObject.Find("Wall");
		container  = GameObject.Find("Container");
		foreground = GameObject.Find("Foreground");

		this.shelf1 = GOTools.Get("AchievementShelf") as AchievementShelf;
		this.shelf2 = ((GameObject)Instantiate(this.shelf1.gameObject)).GetComponent(typeof(AchievementShelf)) as AchievementShelf;
		this.shelf2.transform.parent = this.shelf1.transform.parent;
		
		Vector3 shelf1Position = this.shelf1.transform.localPosition;
		shelf1Position.y = 100;
		this.shelf1.transform.localPosition = shelf1Position;
		Vector3 shelf2Position = this.shelf2.transform.localPosition;
		shelf2Position.y = -100;
		this.shelf2.transform.localPosition = shelf2Position;
		
		Button.SetupButton("BtnBack", this.gameObject, "GoToIntro", new BehaviourBounce());
		
		// maxX lies 3500 units left of minX, so scrolling runs from minX, where it starts,
		// leftward to maxX.
		minX = container.transform.localPosition.x - 1100;
		maxX = minX - 3500;

		position = minX;

	}
	
	public virtual void Start(){
		
		LayoutAdjustments();

		this.Mount(StatsManager.achievements.GetLength());
		
		SetTotal (StatsManager.achievements.GetLength());
		SetUnlocked(StatsManager.achievements.GetDoneLength());

		SoundFX.Get("MainTheme").Play(1, true);
		
		Tracker.LogEvent("achievements", true);
		
	}
	
	public virtual void Update(){
		
		if ( InputHandler.hasPressed  ) OnMouseDown();			
		if ( InputHandler.hasReleased ) OnMouseUp();

		if ( InputHandler.isPressing ){
			
			Vector3 currentPosition = CameraUI.instance.camera.ScreenToWorldPoint(Input.mousePosition);
			Vector3 pressPosition = CameraUI.instance.camera.ScreenToWorldPoint(InputHandler.pressPosition);
			
			// The target is the container's x at press time plus how far the pointer has moved.
			// For example, if the container was at -1000 and the pointer moved from x 5 to x -20,
			// the target becomes -1025.
			this.position = currentPosition.x - ( pressPosition.x - lastPosition.x );
		}		
		
		if ( position > minX ) position = minX;
		if ( position < maxX ) position = maxX;
		
		Vector3 containerPosition = container.transform.localPosition;
		// Each frame moves the container 10 × deltaTime of the remaining distance, about a sixth
		// at 60 fps. Lerp clamps t, so frames longer than 0.1 second snap straight to the target.
		containerPosition.x = Mathf.Lerp(container.transform.localPosition.x, position, 10f * Time.deltaTime);
		container.transform.localPosition = containerPosition;
		
		Vector3 foregroundPosition = foreground.transform.localPosition;
		// The foreground moves 1.3 times as far as the container, which gives a parallax effect.
		foregroundPosition.x = container.transform.localPosition.x * 1.3f;	
		foreground.transform.localPosition = foregroundPosition;
		
	}
	
	public virtual void Mount(int amount){
		
		// For example, 25 achievements give shelf1 12 plates (indices 0 to 11) and shelf2 13
		// plates starting at index 12, so any odd extra goes to the lower shelf.
		int amount1 = amount / 2;
		int amount2 = amount - amount1;
		
		shelf1.Mount(amount1, 0);
		shelf2.Mount(amount2, amount1);
		
		Vector3 shelf1Position = this.shelf1.transform.localPosition;
		// Half of totalWidth is subtracted so each row is centred around x 820.
		shelf1Position.x = -( shelf1.totalWidth / 2) + 820;
		this.shelf1.transform.localPosition = shelf1Position;
		Vector3 shelf2Position = this.shelf2.transform.localPosition;
		shelf2Position.x = -( shelf2.totalWidth / 2) + 820;
		this.shelf2.transform.localPosition = shelf2Position;

	}
	
	public virtual IEnumerator GoToIntro(){
		
		Tracker.EndTimedEvent("achievements");
		
		SoundFX.Get("Tap").PlayOneShot();
		Dreamland.GoToIntro();

		// All the work happens before returning, and the returned enumerator is empty.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;

	}
			
	public virtual void OnMouseDown(){

		lastPosition = container.transform.localPosition;

	}

	
	public virtual void OnMouseUp(){}

	public virtual void OpenDetails(string id){
		
		this.details.Show(id);
		
	}

	/// <summary>
	/// Pads the count to two digits, so 7 becomes "07", and sends each digit to its own Movie.
	/// </summary>
	public virtual void SetUnlocked(int amount){
		
		String str_amount = amount+string.Empty;
		
		while (str_amount.Length < 2) str_amount = "0" + str_amount;

		PrintNumber("UnlockedNumber0",str_amount.Substring(0,1));
		PrintNumber("UnlockedNumber1",str_amount.Substring(1,1));
		
	}
	
	public virtual void SetTotal(int amount){
		
		String str_amount = amount+string.Empty;
		
		while (str_amount.Length < 2) str_amount = "0" + str_amount;
		
		PrintNumber("TotalNumber0",str_amount.Substring(0,1));
		PrintNumber("TotalNumber1",str_amount.Substring(1,1));

	}
	
	/// <summary>
	/// Finds the named Movie on every call, then sets it to the frame that matches the digit.
	/// </summary>
	private void PrintNumber(string gameObjectName, String strChar){
		
		Movie movie = GOTools.Get(gameObjectName, "Movie") as Movie;
		int number = int.Parse(strChar);
		
		movie.GoTo(number);
		
	}
	
	void LayoutAdjustments(){
		
		// Only on iPad, the back button moves 50 units to the right.
		if ( Settings.platform != Platform.IPAD ) return;
		
		Vector3 btnBackPosition = GameObject.Find("BtnBack").transform.position;
		btnBackPosition.x = GameObject.Find("BtnBack").transform.position.x + 50;
		GameObject.Find("BtnBack").transform.position = btnBackPosition;
		
	}

	IEnumerator DoAchievement(){
		
		// The unlock waits 1 second after the scene loads.
		yield return new WaitForSeconds(1);
		
		StatsManager.achievements.Done("visit_achievements");
		
	}

}
