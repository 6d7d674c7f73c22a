/*
 * Singleton results screen shown at the end of a stage. ShowInstance loads the prefab if needed,
 * and Awake registers the instance and parks it far above the view. Show() finds child widgets by
 * name, resets the new-stages panel and remembers the next stage, then runs Show(1), which reveals
 * the screen, reports scores and saves achievements, and starts AnimateShow. AnimateShow brings in
 * the title and background, spins the score and ends with one follow-up panel or the button menu.
 * Hide destroys the instance, so the next ShowInstance loads a fresh copy.
 */
using System.Collections;
using UnityEngine;

public class StageFinishScreen : MonoBehaviour{
	
	/// <summary>
	/// ShowInstance reads this right after LoadInstance, relying on Awake running inside
	/// Instantiate to set it.
	/// </summary>
	public static StageFinishScreen instance;
	/// <summary>
	/// Stops Show(float) from running twice, and stops Hide from acting when nothing is shown.
	/// </summary>
	public bool shown;
	
	public Button btnRetry;
	public Button btnExit;
	public Button btnNext;
	public Button btnBuy;
	
	public Score score;
	public SpinScore spinScore;
	public TweenableGameObject bg, menu, scoreGroup;
	public FinishStatus status;
	public TweenableGameObject title;
	public TweenableGameObject highscore;
	public FinishUnlockScreen unlockScreen;
	public FinishNewStages newStages;
	public FinishComingSoon comingSoon;
	
	private Stage nextStage;
	
	public void Awake(){
		useGUILayout = false;
		instance = this;
		Vector3 position = transform.position;
		position.y = 10000;
		transform.position = position;
	}
	
	public void Start(){
		// Buttons are found by object name and wired to the handlers below by method name, so both
		// names must match.
		btnRetry = Button.SetupButton("FinishBtnRetry", gameObject, "OnBtnRetryClick", new BehaviourBounce());
		btnExit = Button.SetupButton("FinishBtnExit", gameObject, "OnBtnExitClick", new BehaviourBounce());
		btnNext = Button.SetupButton("FinishBtnNext", gameObject, "OnBtnNextClick", new BehaviourBounce());
		btnBuy = Button.SetupButton("FinishBtnBuyMore", gameObject, "OnBtnShopClick", new BehaviourBounce());
		unlockScreen = GOTools.Get("FinishUnlockScreen") as FinishUnlockScreen;
		comingSoon = GOTools.Get("FinishComingSoon") as FinishComingSoon;
	}
	
	public IEnumerator Show(){
		bg = GOTools.Get("FinishBg", "TweenableGameObject") as TweenableGameObject;
		menu = GOTools.Get("FinishMenu", "TweenableGameObject") as TweenableGameObject;
		scoreGroup = GOTools.Get("FinishScoreGroup", "TweenableGameObject") as TweenableGameObject;
		status = GOTools.Get("FinishStatus") as FinishStatus;
		title = GOTools.Get("FinishTitle", "TweenableGameObject") as TweenableGameObject;
		score = GOTools.Get("FinishScore", "Score") as Score;
		spinScore = GOTools.Get("FinishScore", "SpinScore") as SpinScore;
		highscore = GOTools.Get("FinishHighscore", "TweenableGameObject") as TweenableGameObject;
		highscore.ScaleTo(0, 0, Curve.LINEAR);
		newStages = GOTools.Get("FinishNewStages") as FinishNewStages;
		newStages.StartCoroutine(newStages.Hide(0));
		
		nextStage = Dreamland.GetNextStage();
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(Show(1));
	}
	
	public IEnumerator Show(float delay){
		if(shown) yield break;
		shown = true;
		yield return new WaitForSeconds(delay);
		GOTools.Show(gameObject);
		// Resets the unlock panel with a zero-length hide, which skips the OnUnlockScreenHide
		// callback.
		unlockScreen.StartCoroutine(unlockScreen.Hide(0));
		Vector3 position = transform.position;
		position.y = 0;
		transform.position = position;
		
		if(Dreamland.GetCurrentWorld().CountCompletedStages() >= 30)
			StatsManager.achievements.Done("finish_megadream");
		
		StartCoroutine(AnimateShow());
		yield return new WaitForSeconds(0.5f);
		StatsManager.ReportScores();
		StatsManager.SaveAchievements();
		yield return new WaitForSeconds(1);
		
		// Asks for a rating on every fifth win (5, 10, 15…), never at zero wins and never on
		// Android.
		if(Settings.platform != Platform.ANDROID && Dreamland.session.numWins % 5 == 0 && Dreamland.session.numWins != 0)
			Dreamland.RateThisApp();
	}
	
	public void Hide(){
		if(!shown) return;
		shown = false;
		// The component and its GameObject are both destroyed, and the static reference is cleared
		// so it does not point at a dead object.
		Destroy(instance);
		Destroy(instance.gameObject);
		instance = null;
	}
	
	public void OnBtnRetryClick(){
		SoundFX.Get("Tap").PlayOneShot();
		Game.RestartGame();
	}
	
	public void OnBtnExitClick(){
		SoundFX.Get("Tap").PlayOneShot();
		Game.ExitGame();
		Dreamland.GoToStageSelect();
	}
	
	public void OnBtnNextClick(){
		SoundFX.Get("Tap").PlayOneShot();
		Dreamland.GoToNextStage();
	}
	
	public void OnBtnShopClick(){
		SoundFX.Get("Tap").PlayOneShot();
		Game.ExitGame();
		Dreamland.GoToShop("stageFinish");
	}
	
	private IEnumerator AnimateShow(){
		// Sets every part to its start pose before the first wait: the background transparent and
		// moved out of view, the menu 300 below and the title 300 above their original positions,
		// and the score group at zero scale.
		bg.AlphaTo(0, 0, Curve.LINEAR);
		Vector3 bgPosition = bg.transform.localPosition;
		bgPosition.y = -10000;
		bg.transform.localPosition = bgPosition;
		Vector3 menuPosition = menu.transformCache.localPosition;
		menuPosition.y = menu.originalPosition.y - 300;
		menu.transformCache.localPosition = menuPosition;
		scoreGroup.transformCache.localScale = Vector3.zero;
		Vector3 titlePosition = title.transformCache.localPosition;
		titlePosition.y = title.originalPosition.y + 300;
		title.transformCache.localPosition = titlePosition;
		yield return new WaitForSeconds(0.1f);
		Vector3 position = transform.position;
		position.y = 0;
		transform.position = position;
		title.MoveY(title.originalPosition.y, 0.3f, Curve.SINE_OUT);
		bgPosition = bg.transform.localPosition;
		bgPosition.y = -23;
		bg.transform.localPosition = bgPosition;
		bg.AlphaTo(1, 1, Curve.LINEAR);
		yield return new WaitForSeconds(0.5f);
		status.StartCoroutine(status.Show());
		yield return new WaitForSeconds(0.5f);
		float spinScoreTime = 3;
		scoreGroup.ScaleTo(2, 0, Curve.LINEAR);
		scoreGroup.ScaleTo(1, 0.2f, Curve.BACK_OUT);
		// The status object receives SpinScore's OnReachTarget messages as each performance target
		// is passed. The wait below matches the spin time.
		spinScore.Play(Game.stage.stats.score, spinScoreTime, Game.stage.GetPerformanceTargets(), status.gameObject);
		yield return new WaitForSeconds(spinScoreTime);
		if(Game.stage.stats.hasBeatHighScore){
			highscore.ScaleTo(3, 0, Curve.BACK_OUT);
			highscore.ScaleTo(1, 0.3f, Curve.BACK_OUT);
			yield return new WaitForSeconds(1);
		}
		// Only one ending is chosen, in this order: no next stage, then newly unblocked stages
		// unless all stages are bought, then a blocked next stage, otherwise the menu directly.
		if(nextStage == null){
			yield return new WaitForSeconds(0.5f);
			comingSoon.Show();
		}
		else if(Dreamland.GetCurrentWorld().hasNewUnblockStages && !PurchaseSettings.unlockAllStages) {
			yield return new WaitForSeconds(0.5f);
			newStages.Show();
		}
		else if(nextStage != null && nextStage.state == StageState.BLOCKED){
			yield return new WaitForSeconds(0.5f);
			// When this panel closes, it calls back into OnUnlockScreenHide, which brings up the
			// menu.
			unlockScreen.Show();
		}
		else
			ShowMenu();
	}
	
	/// <summary>
	/// Retry and Exit are left as they are. With no next stage, both Next and Buy are hidden;
	/// otherwise a blocked next stage shows Buy in place of Next.
	/// </summary>
	public void ShowMenu(){
		menu.MoveY(menu.originalPosition.y, 0.3f, Curve.BACK_OUT);
		if(nextStage == null){
			GOTools.Hide(btnNext.gameObject);
			GOTools.Hide(btnBuy.gameObject);
		}
		else{
			if(nextStage.state != StageState.BLOCKED){
				GOTools.Show(btnNext.gameObject);
				GOTools.Hide(btnBuy.gameObject);
			}
			if(nextStage.state == StageState.BLOCKED){
				GOTools.Hide(btnNext.gameObject);
				GOTools.Show(btnBuy.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Reached through SendMessageUpwards from FinishUnlockScreen.Hide when it closes with a
	/// positive duration.
	/// </summary>
	public void OnUnlockScreenHide(){
		ShowMenu();
	}
	
	public static void LoadInstance(){
		GameObject src = Resources.Load("Prefabs/StageFinishScreen") as GameObject;
		Instantiate(src);
	}
	
	public static void ShowInstance(){
		if(instance == null) LoadInstance();
		instance.StartCoroutine(instance.Show());
	}
	
	public static void HideInstance(){
		if(instance == null) return;
		instance.Hide();
	}
}
