/*
 * Turns touch input into skater moves and animation scenes. Update drops the frame when the game
 * is paused, controls are disabled, the session is lost or a super trick is done, and when a press
 * or release misses the hit area. It then speeds up on a press and slows down on a release. While
 * no trick runs, it starts a super trick from a recognized shape or a basic trick from a swipe
 * direction. Each trick sets stats.tricking, jumps, plays a scene, starts a timer that clears
 * tricking and pushes the trick onto combo for achievement checks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("IxriLix/SkaterActions")]
public class SkaterActions : MonoBehaviour
{
	public Skater skater;
	public Movie movie;
	public UnityScript.Lang.Array combo;
	/// <summary>
	/// Either "Normal" or "Inverse", set by Reset and the switch tricks; Play prepends it, so
	/// "Inverse" plus "Flip" plays scene "InverseFlip".
	/// </summary>
	string prefix;
	/// <summary>
	/// True from a trick's start until SceneFinishHandler gets a scene id it does not skip; while
	/// true, SpeedUp does not start the Speeding loop.
	/// </summary>
	bool animatingTrick;
	Vector3 jumpForce;

	bool madeValidGesture;
	Collider hitArea;
	Camera hitAreaCamera;

	/// <summary>
	/// Scene that ExitSuperTrick plays once; only JapanAir sets it.
	/// </summary>
	string exitAction;

	public virtual void Awake()  {
		useGUILayout = false;
		skater = GOTools.Get("Skater") as Skater;
		movie = GetComponentInChildren(typeof(Movie)) as Movie;
		// Registers SceneFinishHandler on this object as the Movie's completion callback.
		movie.receiver = gameObject;
		movie.onComplete = "SceneFinishHandler";
		jumpForce = new Vector3 (0, 1500, 0);
		hitArea = GOTools.Get("HitArea", "Collider") as Collider;
		// combo must exist before the first AddTrickToCombo pushes into it.
		ClearCombo();
	}
	
	public virtual void Update()  {
		if(Game.paused) return;
		if(Game.skater.stats.disableControls) return;
		if(Game.skater.sessionState == SessionState.LOST) return;
		if(Game.skater.stats.superTrickDone) return;
		
		// A press or release outside the hit area returns before anything else, so that frame
		// changes no speed and starts no trick.
		if(InputHandler.hasPressed || InputHandler.hasReleased){
			if( !ValidatePosition( Input.mousePosition.x, Input.mousePosition.y ) ) return;
		}
		
		if(InputHandler.hasPressed) {
			SpeedUp();
		}else if(InputHandler.hasReleased) {
			SlowDown();
		}
		
		// Speed changes still apply during a trick, but new tricks wait until StartTrick's timer
		// clears tricking.
		if(skater.stats.tricking) return;

		madeValidGesture = false;
		
		// Shape gestures depend on stance: circle, rectangle or pigtail give Switch900 only when
		// inverse, and check, v or zig-zag give JapanAir only when normal.
		if(DollarHandler.hasMadeGesture) {

			if(skater.stats.inverse) {
				if( DollarHandler.lastResult.Name == "circle" || 
				   DollarHandler.lastResult.Name == "rectangle" ||
				   DollarHandler.lastResult.Name == "pigtail") {
					StartCoroutine(Switch900());
					madeValidGesture = true;
				}
			}else{
				if( DollarHandler.lastResult.Name == "check" || 
				   DollarHandler.lastResult.Name == "v" ||
				   DollarHandler.lastResult.Name == "zig-zag") {
					StartCoroutine(JapanAir());
					madeValidGesture = true;
				}
			}

		}
		
		// A sweep of 60 or less is ignored, and so is any frame where a shape trick already
		// started.
		if(GestureHandler.sweepDistance <= 60 || madeValidGesture) return;
		
		// The first CompareAngle that matches wins, so the checks run in the order 0, 90, 270,
		// 180.
		if(GestureHandler.CompareAngle(0, 90)){ SwitchOllie();
		}else if(GestureHandler.CompareAngle(90, 90)){ Spin();
		}else if(GestureHandler.CompareAngle(270, 90)){ Flip();
		}else if(GestureHandler.CompareAngle(180, 90)){ Switch();
		}
	}

	/// <summary>
	/// Casts a ray from the UI camera through the screen point, up to 200 units, against layer 9
	/// only (mask 512). It returns true only when the hit collider is hitArea. The camera is looked
	/// up by tag once and then cached.
	/// </summary>
	public virtual bool ValidatePosition( float positionX, float positionY ){
		if(hitAreaCamera == null) hitAreaCamera = GameObject.FindWithTag("CameraUI").camera;

		RaycastHit hit = new RaycastHit();
		return ( Physics.Raycast(hitAreaCamera.ScreenPointToRay(new Vector3( positionX, positionY, 0 )), out hit, 200, 1<<9) &&
		        hit.collider == hitArea );
	}
	
	/// <summary>
	/// Returns to normal stance and the Start scene, and undoes the 1.4285715 scale that Celebrate
	/// applies.
	/// </summary>
	public virtual void Reset () {
		prefix = "Normal";
		skater.stats.speeding = false;
		Game.ui.HideSwitch();
		SlowDown();
		StandBy();
		Vector3 scale = movie.transform.localScale;
		scale.x = 1;
		scale.y = 1;
		movie.transform.localScale = scale;
	}
	
	/// <summary>
	/// Every trick calls this, so a trick started in the air adds no upward force; JumpInAir skips
	/// both checks.
	/// </summary>
	public virtual void Jump () {
		if(!skater.stats.onGround) return;
		if(skater.stats.jumping) return;
		
		skater.rigidbodyCache.AddForce(jumpForce, ForceMode.Acceleration);
		skater.stats.jumping = true;
		skater.fx.soundTail.PlayOneShot();
	}
	
	public virtual void JumpInAir () {
		skater.rigidbodyCache.AddForce(jumpForce, ForceMode.Acceleration);
	}

	/// <summary>
	/// The listed ids are entry, exit, drop, ollie and flip scenes, so their end does not restore a
	/// loop here. Any other finished scene, such as "NormalSpin", clears animatingTrick and picks a
	/// loop by checking speeding first, then ground, then air.
	/// </summary>
	public virtual void SceneFinishHandler (string sceneId) {
		if(sceneId == "JapanIn" ) return;
		if(sceneId == "JapanOut" ) return;
		if(sceneId == "900In" ) return;
		if(sceneId == "900Out" ) return;
		if(sceneId == "Drop" ) return;
		if(sceneId == "NormalOllie" ) return;
		if(sceneId == "InverseOllie" ) return;
		if(sceneId == "NormalFlip" ) return;
		if(sceneId == "InverseFlip" ) return;
		if(sceneId == "JapanLand" ) return;
		if(skater.sessionState == SessionState.LOST ) return;

		animatingTrick = false;
		
		if(skater.stats.speeding) {
			Speeding();
		}else if(skater.stats.onGround) {
			Walking();
		}else{
			Flying();
		}
	}
	
	/// <summary>
	/// With prefix "Normal", Play("Walking") plays "NormalWalking"; nothing plays after the session
	/// is lost.
	/// </summary>
	public virtual void Play (string sufix) {
		if(Game.skater.sessionState == SessionState.LOST) return;
		movie.PlayScene( prefix + sufix );
	}
	
	public virtual void SpeedUp () {
		// The flag is set even when not running or while grinding, so a later SceneFinishHandler
		// still picks the Speeding loop.
		skater.stats.speeding = true;
		if(skater.sessionState != SessionState.RUNNING) return;
		if(skater.stats.grinding) return;
		
		if(!animatingTrick && !skater.stats.tricking && skater.sessionState == SessionState.RUNNING) {
			Speeding();
		}
	}
	
	public virtual void SlowDown () {
		// Releasing while grinding first tries an ollie; Ollie does nothing in the air or
		// mid-trick.
		if(skater.stats.grinding){
			Ollie ();
		}
		skater.stats.speeding = false;
		if(skater.sessionState != SessionState.RUNNING) return;
		if(skater.stats.tricking) return;
		if(skater.stats.grinding) return;
		
		if(skater.stats.onGround) {
			Walking();
		}else{
			Flying();
		}
		// On the ground a release ends in an ollie jump after the Walking loop is chosen.
		Ollie ();
	}
	
	public virtual void StandBy () {
		movie.SetScene("Start");
	}

	public virtual void Prepare (){
		movie.PlayScene("Start");
		skater.fx.soundBeginWalk.PlayOneShot(0.5f);
	}

	public virtual void Celebrate () {
		string anim = null;
		int perf = Game.stage.GetPerformance();

		// Performance values 0 and 1 share WinA.
		if(perf == 0) anim = "WinA";
		else if(perf == 1) anim = "WinA";
		else if(perf == 2) anim = "WinB";
		else if(perf == 3) anim = "WinC";

		movie.PlayScene( anim );
		Vector3 scale = movie.transform.localScale;
		scale.x = scale.y = 1.4285715f;
		movie.transform.localScale = scale;
	}

	public virtual void Walking () {
		Play("Walking");
	}
	
	public virtual void Speeding () {
		Play("Speeding");
	}
	
	public virtual void Flying () {
		Play("Flying");
	}
	
	public virtual void Grinding () {
		Play("Grinding");
	}
	
	/// <summary>
	/// "Drop" has no stance prefix and is skipped by SceneFinishHandler, so no loop follows it.
	/// </summary>
	public virtual void Drop () {
		skater.UnmountSkater ();
		movie.PlayScene("Drop");
	}
	
	public virtual void Land () {
		// After a super trick, 900In leads to 900Out, and JapanIn or JapanOut lead to JapanLand;
		// any other current scene plays nothing here.
		if ( skater.stats.superTrickDone ){
			string currentScene = movie.GetCurrentSceneId ();
			if(currentScene == "900In"){
				movie.PlayScene ("900Out");
				Game.mainCamera.FocusOut();
			}
			if(currentScene == "JapanOut"){
				movie.PlayScene("JapanLand");
				Game.mainCamera.FocusOut();
			}
			if(currentScene == "JapanIn"){
				movie.PlayScene("JapanLand");
				Game.mainCamera.FocusOut();
			}
		}else{
			Play("Land");
		}
	}
	
	public virtual void Ollie (){
		if(!skater.stats.onGround || skater.stats.tricking) return;

		Jump();
		Play("Ollie");
	}
	
	/// <summary>
	/// Setting tricking before Jump blocks a second trick from starting before the timer clears it.
	/// </summary>
	public virtual void Spin () {
		if(skater.stats.tricking) return;
		skater.stats.tricking = true;
		Jump();
		Play("Spin");
		animatingTrick = true;
		StartTrick ();
		AddTrickToCombo ( Trick.SPIN );
	}
	
	public virtual void Flip () {
		if(skater.stats.tricking) return;
		skater.stats.tricking = true;
		Jump();
		Play("Flip");
		animatingTrick = true;
		StartTrick ();
		AddTrickToCombo ( Trick.FLIP );
	}
	
	public virtual void Switch () {
		if(skater.stats.tricking) return;
		skater.stats.tricking = true;
		skater.stats.inverse = !skater.stats.inverse;
		
		if(skater.stats.inverse) {
			Game.ui.ShowSwitch();
		}else{
			Game.ui.HideSwitch();
		}
		
		// The stance flips before Play, so a normal skater plays "InverseSwitch", and later scenes
		// also use the new stance.
		prefix = (skater.stats.inverse) ? "Inverse": "Normal";

		Jump();
		Play("Switch");
		animatingTrick = true;
		StartTrick ();
		AddTrickToCombo ( Trick.SWITCH );
	}
	
	public virtual void SwitchOllie () {
		if(skater.stats.tricking) return;
		skater.stats.tricking = true;
		skater.stats.inverse = !skater.stats.inverse;
		
		if(skater.stats.inverse) {
			Game.ui.ShowSwitch();
		}else{
			Game.ui.HideSwitch();
		}
		
		prefix = (skater.stats.inverse) ? "Inverse": "Normal";
		
		Jump();
		Play("SwitchOllie");
		animatingTrick = true;
		StartTrick ();
		AddTrickToCombo ( Trick.SWITCH_OLLIE );
	}
	
	/// <summary>
	/// Runs in normal stance only and keeps tricking set for 1.5 s; it records "JapanOut" for
	/// ExitSuperTrick.
	/// </summary>
	public virtual IEnumerator JapanAir () {
		if(skater.stats.inverse == true || skater.stats.tricking) yield break;

		// superTrickDone makes Update return at once from now on, so no further input is read
		// here.
		StartCoroutine(SuperTrickDone());
		skater.stats.tricking = true;
		Jump();
		animatingTrick = true;
		StartCoroutine(StartTrick(1.5f));
		AddTrickToCombo ( Trick.JAPAN_AIR );
		movie.PlayScene("JapanIn");
		StatsManager.achievements.Increase("japan_air_15", 1.0f / 0.15f );
		exitAction = "JapanOut";
	}
	
	/// <summary>
	/// Runs in inverse stance only and keeps tricking set for 1.0 s; its exit scene comes from
	/// Land, not exitAction.
	/// </summary>
	public virtual IEnumerator Switch900 () {
		if(!skater.stats.inverse || skater.stats.tricking) yield break;

		StartCoroutine(SuperTrickDone());
		skater.stats.tricking = true;
		Jump();
		animatingTrick = true;
		StartCoroutine(StartTrick(1.0f));
		AddTrickToCombo ( Trick.SWITCH_900 );
		movie.PlayScene("900In");
		StatsManager.achievements.Increase("900_15", 1.0f / 0.15f );
		
	}
	
	/// <summary>
	/// Chooses by stance, so the chosen coroutine's own stance check always passes.
	/// </summary>
	public virtual void DoTheSuperTrick () {
		if(skater.stats.inverse == false) {
			StartCoroutine(JapanAir());
		}else{
			StartCoroutine(Switch900());
		}
	}
	
	/// <summary>
	/// Ends any super-trick time window, counts the trick, and after the given seconds clears
	/// tricking so Update can start another trick.
	/// </summary>
	public virtual IEnumerator StartTrick ( float time ) {
		if(skater.stats.superTrickTimeEnabled) {
			skater.FinishSuperTrickTime();
		}
		
		skater.fx.soundTrick.PlayOneShot();
		Game.stage.AddTrick();
		
		yield return new WaitForSeconds(time);
		
		skater.stats.tricking = false;

		skater.fx.PlayRandomResponse ();
	}
	
	public virtual void StartTrick () {
		// Basic tricks last SkaterConfig.defaultTrickTime, 0.5 s by default.
		StartCoroutine(StartTrick(SkaterConfig.defaultTrickTime));
	}
	
	public virtual IEnumerator SuperTrickDone () {
		skater.stats.superTrickDone = true;
		skater.fx.SuperTrickDone();
		skater.FinishSuperTrickTime();
		Game.ui.HideSwitch();
		Game.stage.AddSuperTrick();
		Game.mainCamera.FocusIn(-0.5f);
		yield break;
	}
	
	public virtual void ExitSuperTrick (){
		if(exitAction == null || exitAction == string.Empty) return;
		movie.PlayScene( exitAction );
		// Clearing it makes a second call do nothing.
		exitAction = string.Empty;
	}
	
	public virtual void AddTrickToCombo ( Trick trick ) {
		combo.Push(trick);
		
		// Lengths 1 and 2 can earn no combo achievement.
		if(combo.length <= 2) return;
		
		Trick[] distinctTricks = new Trick[3];
		Trick[] sameTricks = new Trick[3];
		int distinctCount = 0; int sameCount = 0;
		
		// The three-trick check runs only once, at length exactly 3. distinctTricks gathers
		// distinct tricks and sameTricks gathers repeats; three distinct tricks count before three
		// identical ones.
		if(combo.length == 3){
			for(int i = 0; i < combo.length; i++){
				Trick comboTrick = (Trick)combo[i];
				int sameIndex = System.Array.IndexOf(sameTricks, comboTrick, 0, sameCount);
				int distinctIndex = System.Array.IndexOf(distinctTricks, comboTrick, 0, distinctCount);
				
				// The first trick seeds both arrays; [SPIN, SPIN, SPIN] gives sameCount 3, and
				// [SPIN, FLIP, SWITCH] gives distinctCount 3.
				if(sameIndex >= 0 || i == 0) {
					sameTricks[sameCount] = comboTrick;
					sameCount = sameCount + 1;
				}
				
				if(distinctIndex < 0 || i == 0) {
					distinctTricks[distinctCount] = comboTrick;
					distinctCount = distinctCount + 1;
				}
			}
			
			if(distinctCount >= 3) {
				StatsManager.achievements.Done("combo_tricks");
				return;
			}
			
			if(sameCount >= 3) {
				StatsManager.achievements.Done("combo_one_trick");
				return;
			}
		}
		
		// Each of these checks fires only at the exact length, when the push makes the combo 6 or
		// 8 tricks long.
		if(combo.length == 6) {
			StatsManager.achievements.Done("combo_6");
		}else if(combo.length == 8) {
			StatsManager.achievements.Done("combo_10");
		}
	}
	
	public virtual void ClearCombo () {
		// A new array restarts the length counts from the next push.
		combo = new UnityScript.Lang.Array ();
	}
}
