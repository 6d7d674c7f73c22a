/*
 * Drives the in-game pause menu. Awake wires five buttons to their click handlers, finds four
 * tween targets flagged to use real time, parks them in a hidden pose, and looks up four digit
 * sprites. The shown flag guards Show and Hide. Show prints the stage counter and tweens
 * everything in. Hide tweens everything out, and a coroutine then moves the object aside and hides
 * it. Most button handlers play a tap, hide the menu and pass control to the game or navigation
 * code.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("DreamlandGame/PauseScreen")]
public class PauseScreen : MonoBehaviour
{
	public Button btnResume;
	public Button btnRestart;
	public Button btnLevelSelect;
	public Button btnInstructions;
	public Button btnShop;
	
	public bool shown;
	public ScoreChar[] stageChar;

	private TweenableGameObject tweenGlow;
	private TweenableGameObject tweenMenu;
	private TweenableGameObject tweenStage;
	private TweenableGameObject tweenTitle;

	public void Awake()
	{
		useGUILayout = false;
		
		btnResume = Button.SetupButton("BtnResume", gameObject, "OnBtnResumeClick", new BehaviourBounce());
		btnRestart = Button.SetupButton("BtnRestart", gameObject, "OnBtnRestartClick", new BehaviourBounce());
		btnLevelSelect = Button.SetupButton("BtnLevelSelect", gameObject, "OnBtnLevelSelectClick", new BehaviourBounce());
		btnShop = Button.SetupButton("BtnShop", gameObject, "OnBtnShopClick", new BehaviourBounce());
		btnInstructions = Button.SetupButton("BtnInstructions", gameObject, "OnBtnInstructionsClick", new BehaviourBounce());
		
		tweenGlow = GOTools.Get("PauseScreenGlow", "TweenableGameObject") as TweenableGameObject;
		tweenGlow.useRealTime = true;
		
		tweenMenu = GOTools.Get("PauseScreenMenu", "TweenableGameObject") as TweenableGameObject;
		tweenMenu.useRealTime = true;
		
		tweenStage = GOTools.Get("PauseScreenStage", "TweenableGameObject") as TweenableGameObject;
		tweenStage.useRealTime = true;
		
		tweenTitle = GOTools.Get("PauseScreenTitle", "TweenableGameObject") as TweenableGameObject;
		tweenTitle.useRealTime = true;
		
		tweenGlow.AlphaTo(0, 0);
		// Hidden pose: menu 200 units below and title 400 units above their original positions,
		// glow transparent, stage badge at zero scale. Hide returns to this same pose.
		tweenMenu.MoveY(tweenMenu.originalPosition.y-200, 0);
		tweenTitle.MoveY(tweenTitle.originalPosition.y+400, 0);
		tweenStage.ScaleTo(0, 0);
		
		CreateStageChars();
	}

    public void Start()
    {
        GOTools.Hide(gameObject);
    }

	public void Show (bool animated)
	{
		if (shown)
			return;
		
		shown = true;
		// Every duration is multiplied by this speed, so a non-animated Show snaps straight to the
		// final pose.
		float speed = !animated ? 0 : 1;
		
		// x is reset to 0 because HideGameObject moves the screen to -3000.
		transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
		GOTools.Show(gameObject);
		PrintCurrentStage();
		
		tweenGlow.AlphaTo(0.5f, 0.2f*speed);
		tweenMenu.MoveY(tweenMenu.originalPosition.y, 0.3f*speed, Curve.EXPO_OUT);
		tweenTitle.MoveY(tweenTitle.originalPosition.y, 0.3f*speed, Curve.EXPO_OUT);
		tweenStage.ScaleTo(1, 0.5f*speed, Curve.ELASTIC_OUT);
        Tracker.LogEvent(
            "pause",true, "id:"+Dreamland.selectedStage
        );
	}
	
	public void Show ()
	{
		Show(true);
	}
	
	public void Hide ()
	{
		if (!shown)
			return;
		
		shown = false;
		tweenGlow.AlphaTo(0, 0.2f);
		tweenMenu.MoveY(tweenMenu.originalPosition.y-200, 0.3f, Curve.SINE_IN);
		tweenTitle.MoveY(tweenTitle.originalPosition.y+400, 0.3f, Curve.SINE_IN);
		tweenStage.ScaleTo(0, 0.2f, Curve.SINE_IN);
        Tracker.EndTimedEvent("pause", "levelId:" + Dreamland.selectedStage);

		StartCoroutine( HideGameObject() );
	}
	
	IEnumerator HideGameObject ()
	{
		// Waits in real time for the 0.3 second exit tween. The shown check skips hiding if Show
		// ran again in the meantime.
		yield return StartCoroutine( TimeTools.WaitForRealSeconds(0.3f) );
		if (!shown)
		{
			transform.localPosition = new Vector3(-3000, transform.localPosition.y, transform.localPosition.z);
			GOTools.Hide(gameObject);
		}
	}
	
	public void OnBtnResumeClick ()
	{
		SoundFX.Get("Tap").PlayOneShot();
		
		Hide ();
		Game.ResumeGame();
	}
	
	public void OnBtnRestartClick ()
	{
        Tracker.LogEvent("restart", false, "levelId:" + Dreamland.selectedStage);
		SoundFX.Get("Tap").PlayOneShot();

		Hide ();
		Game.RestartGame();
	}
	
	public void OnBtnLevelSelectClick ()
	{
		SoundFX.Get("Tap").PlayOneShot();
		
		Hide ();
		Game.ExitGame();
		Dreamland.GoToStageSelect();
	}
	
	public void OnBtnShopClick ()
	{
		SoundFX.Get("Tap").PlayOneShot();
		
		Hide ();
		Game.ExitGame();
		Dreamland.GoToShop("game");
	}
	
	public void OnBtnInstructionsClick ()
	{
		SoundFX.Get("Tap").PlayOneShot();
		
		// The menu is not hidden here, so the instructions open over it while it stays shown.
		Instructions.ShowInstance();
	}
	
	void CreateStageChars ()
	{
		stageChar = new ScoreChar[4];
		for (int i = 0; i < 4; i++)
			stageChar[i] = GOTools.Get("StageChar"+i, "ScoreChar") as ScoreChar;
	}
	
	void PrintCurrentStage ()
	{
		// The stage index is zero-based, so it is shown plus one. Each part is formatted to two
		// characters, and together they give the four characters, one per stageChar.
		string strIndex = StrTools.IntToString(Dreamland.selectedStage + 1, 2);
		string strTotal = StrTools.IntToString((Dreamland.worlds[Dreamland.selectedWorld] as World).stages.Length, 2);
		string strCurrent = strIndex + strTotal;
		
		for (int i = 0; i < stageChar.Length; i++)
			stageChar[i].PrintChar(strCurrent.Substring(i, 1), false);
	}
}
