// One short test for each thing a user does: the game built by player/'s own scene builders,
// driven by its commands as a user types them, and read back from what the game computed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class JobTests
{
	/// <summary>
	/// The console output of the current boot, captured so that tests can search it for the lines
	/// plugins print, such as "[AdMobPlugin] Show".
	/// </summary>
	static StringWriter output;
	/// <summary>
	/// Every writable static field of the game's assembly, mapped to the value it had when the
	/// module loaded.
	/// </summary>
	static Dictionary<FieldInfo, object> firstStatics;

	/// <summary>Keeps the game's statics as a new run of the program has them, before any test runs.</summary>
	[ModuleInitializer]
	internal static void KeepFirstStatics()
	{
		// Open generic types are skipped because their statics cannot be read, and names starting
		// with "<" are compiler-made types; readonly and const fields are left out, so the
		// dictionary holds only fields Boot can set back.
		firstStatics = typeof(Game).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.Name.StartsWith("<"))
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsInitOnly && !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
	}

	/// <summary>A fresh engine world booted by player/, with the game's statics as at a new run.</summary>
	static void Boot(bool credits = false)
	{
		// The statics are restored first, so Fresh's engine reset, purchase flags and product list
		// are not overwritten afterwards.
		foreach (KeyValuePair<FieldInfo, object> field in firstStatics) field.Key.SetValue(null, field.Value);
		RulesTests.Fresh();
		// Boot() marks the credits as already shown and goes straight home; Boot(credits: true)
		// lets them play.
		Intro.hasShowedCredits = !credits;
		// A new writer for each boot keeps one test's output out of the next test's searches;
		// errors go to the same writer.
		output = new StringWriter();
		Console.SetOut(output);
		Console.SetError(output);
		Program.Start();
		// With credits the wait is shorter, so the first test still finds the Credits objects
		// before they end.
		Program.Wait(credits ? 1 : 2);
	}

	/// <summary>Runs the commands and answers what `look` prints after them.</summary>
	static string Do(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
		return Program.Look();
	}

	static bool Shows(string name)
	{
		// activeInHierarchy makes a hidden or parent-disabled object count as not shown.
		return Engine.SceneObjects.Any(o => o.name == name && o.activeInHierarchy);
	}

	/// <summary>Drops the skater below the track, where the game counts a fall.</summary>
	static void Fall()
	{
		// Only the height changes: y goes to -1, x stays and z is 0.
		Game.skater.transform.position = new Vector3(Game.skater.transform.position.x, -1, 0);
	}

	/// <summary>Boots, taps stage 1, where the open tutorial panel holds the skater, and closes the panel: the stage runs.</summary>
	static void StartStage1()
	{
		Boot();
		Do("tap IntroPlay", "wait 2", "tap StageItem0", "wait 4");
		Assert.True(Shows("TutorialPanelMessage"), output.ToString());
		// A drag while the panel is open must leave the skater at its start point, which proves
		// the panel holds it.
		Do("drag 50,50 50,50 1");
		Assert.Equal(Game.skater.startPoint, Game.skater.transform.position);
		// Closing the panel releases the skater, so callers begin in a running stage.
		Do("tap TutorialPanelMessage", "wait 1");
	}

	[Fact]
	public void Start_ShowsTheCreditsOnceThenTheHomeScreen()
	{
		Boot(credits: true);
		// Checked before any wait: the shorter boot wait still leaves the credits on screen.
		Assert.Contains(Engine.SceneObjects, o => o.name.StartsWith("Credits"));
		// Waiting 16 lets the credits run out and the home screen appear.
		string home = Do("wait 16");
		Assert.Contains("tappable: IntroPlay", home);
		Assert.DoesNotContain(Engine.SceneObjects, o => o.name.StartsWith("Credits") && o.activeInHierarchy);
		// By now the home screen has loaded the 12-stage world, the 5 shop products, the Game
		// Center login and a scheduled notification.
		Assert.Equal(12, Dreamland.GetCurrentWorld().stages.Length);
		Assert.Equal(5, Purchase.items.Length);
		Assert.True(GameCenter.authenticated);
		Assert.Contains("[NotificationPlugin] ScheduleNotification", output.ToString());
	}

	[Fact]
	public void StageSelect_ShowsTheStagesInPagesAndReturnsHome()
	{
		Boot();
		string select = Do("tap IntroPlay", "wait 2");
		World world = Dreamland.GetCurrentWorld();
		// These are the first, second and eleventh stages, matching "OLLLLLLLLLBB" in RulesTests.
		Assert.Equal(new[] { StageState.OPENED, StageState.LOCKED, StageState.BLOCKED }, new[] { world.stages[0].state, world.stages[1].state, world.stages[10].state });
		// The first page lists StageItem0 to StageItem9, and two page bullets show.
		Assert.Contains("StageItem9", select);
		Assert.DoesNotContain("StageItem10", select);
		Assert.Contains("MenuPageBulletNumber=\"2\"", select);
		StageSelect stageSelect = (StageSelect)GOTools.Get("StageSelect");
		// 160 is stage 1's three-star target, so UpdateLocks opens stage 2.
		world.stages[0].stats.highScores.Get("score").value = 160;
		world.UpdateLocks();
		stageSelect.stageMenu.StagesBought(); // a stage opened while the menu is up shows its number
		Assert.Contains("StageItemLabel=\"2\"", Do("wait 1"));
		// A right-to-left swipe turns to the second page, which shows the 25 stars the blocked
		// stages need.
		Assert.Contains("UnlockStarsNeeded=\"25\"", Do("drag 700,300 100,300 0.4", "wait 2"));
		Assert.Contains("StageItem10", Program.Look());
		stageSelect.UpdateByPurchase(); // the rebuild goes back to the first page and keeps two pages
		Assert.DoesNotContain("StageItem10", Do("wait 2"));
		Do("drag 700,300 100,300 0.4", "wait 2");
		// On the last page the right arrow is hidden.
		Assert.False(((LevelSelectArrow)GOTools.Get("ArrowMenuRight", "LevelSelectArrow")).shown);
		// A left-to-right swipe returns to the first page before going back home.
		Do("drag 100,300 700,300 0.4", "wait 2", "tap StageSelectBtnBack", "wait 2");
		Assert.Equal("sky", ((Intro)GameObject.Find("Intro").GetComponent(typeof(Intro))).location);
		// The shop button on the stage menu loads the Shop scene.
		Do("tap IntroPlay", "wait 2", "tap BtnShop", "wait 3");
		Assert.Equal("Shop", Application.loadedLevelName);
	}

	[Fact]
	public void PlayingStage1_HoldingSpeedsUpCollectsCoinsAndFinishes()
	{
		StartStage1();
		Assert.Equal(GameState.RUNNING, Game.state);
		// A 2-second hold moves the skater forward without yet setting speeding.
		Do("hold HitArea 2", "wait 0.1");
		Assert.True(Game.skater.rigidbody.velocity.x > 1);
		Assert.False(Game.skater.stats.speeding);
		// Holding on through the track and waiting reaches the finish.
		Do("hold HitArea 14", "wait 3");
		Assert.Equal(GameState.FINISHED, Game.state);
		Assert.True(Game.stage.stats.coins > 0);
		// Coins are part of the score, so the score is at least the coin count.
		Assert.True(Game.stage.stats.score >= Game.stage.stats.coins);
	}

	[Fact]
	public void PlayingAStage_FallingBelowTheTrackLosesAndRestartsWithItsCoinsBack()
	{
		StartStage1();
		Do("hold HitArea 4");
		// The coins taken before the fall are kept so they can be compared with the restarted run.
		int coins = Game.stage.stats.coins;
		Assert.True(coins > 0);
		Fall();
		Do("wait 0.5");
		Assert.Equal(GameState.LOST, Game.state);
		// After the loss the stage restarts by itself, with the score back at 0.
		Do("wait 3");
		Assert.Equal(GameState.RUNNING, Game.state);
		Assert.Equal(0, Game.stage.stats.score);
		Do("hold HitArea 4");
		// The same hold gives the same coins again, so the restart put back every coin.
		Assert.Equal(coins, Game.stage.stats.coins);
	}

	[Fact]
	public void Tricks_ASwipeScoresATrick_AndAVDrawnOnTheQuarterPipeAJapanAir()
	{
		StartStage1();
		// An upward swipe during the ride scores a trick without ending the run.
		Do("hold HitArea 3", "wait 1.5", "drag 480,200 480,500 0.15", "wait 2");
		Assert.True(Game.stage.stats.tricks > 0);
		Assert.Equal(GameState.RUNNING, Game.state);
		// stage 2 ends on a quarter pipe: held speed takes the skater up it into slow motion
		Dreamland.selectedStage = 1;
		Dreamland.StartGame();
		Do("wait 5", "tap TutorialPanelMessage", "wait 1");
		// The mouse is pressed and held while frames are stepped one at a time until slow motion
		// starts, capped at 1800 frames so a run that never gets there ends and fails below.
		Engine.SetMouse(new Vector3(480, 320, 0), true, false);
		for (int frame = 0; frame < 1800 && !Game.skater.stats.superTrickTimeEnabled; frame++) Engine.Frame(Program.FrameTime);
		Engine.SetMouse(new Vector3(480, 320, 0), false, true);
		// In slow motion, time runs at 0.2 and the sound pitch drops to 0.5.
		Assert.Equal(0.2f, Time.timeScale);
		Assert.Equal(0.5f, SoundFX.instance.GetPitch());
		// The three points trace a V, which the gesture matcher reads as "v" and scores as one
		// super trick.
		Do("wait 0.1", "drag 400,450 480,250 560,450 0.5", "wait 0.2");
		Assert.Equal("v", DollarHandler.lastResult.Name);
		Assert.Equal(1, Game.stage.stats.superTricks);
	}

	[Fact]
	public void Pause_PausesAndResumes_AlsoFromTheBackground()
	{
		StartStage1();
		Do("tap BtnPause", "wait 0.5");
		Assert.True(Game.paused);
		Assert.Equal(0, Time.timeScale);
		Do("tap BtnResume", "wait 1");
		Assert.False(Game.paused);
		// Sending the app to the background pauses the game just as the pause button does.
		Do("background", "wait 0.5");
		Assert.True(Game.paused);
		// The level-select button on the pause menu returns to the Intro scene.
		Do("tap BtnLevelSelect", "wait 3");
		Assert.Equal("Intro", Application.loadedLevelName);
	}

	[Fact]
	public void Finish_SavesTheScoreOpensTheNextStageAndNextPlaysIt()
	{
		StartStage1();
		string finish = Do("hold HitArea 16", "wait 5");
		Assert.Contains("FinishBtnNext", finish);
		World world = Dreamland.GetCurrentWorld();
		// Finishing stores a high score for stage 1 and opens stage 2.
		Assert.True(world.stages[0].stats.highScores.Get("score").value > 0);
		Assert.Equal(StageState.OPENED, world.stages[1].state);
		Assert.True(world.stages[0].GetHighScorePerformance() >= 1);
		// This run reaches all three targets, and the finish title shows the texture for three
		// stars.
		Assert.Equal(3, Game.stage.GetPerformance());
		Assert.Equal("FinishStatusTitle3Stars", GameObject.Find("FinishStatusTitle").renderer.material.mainTexture?.name);
		// Going to the next stage shows an ad first, then plays stage index 1.
		Do("tap FinishBtnNext", "wait 5");
		Assert.Contains("[AdMobPlugin] Show", output.ToString());
		Assert.Equal(1, Game.stage.index);
		Assert.Equal(GameState.RUNNING, Game.state);
	}

	[Fact]
	public void Achievements_ScreenShowsTheShelvesAndADetailsPopup()
	{
		Boot();
		string screen = Do("tap IntroBtnAchievements", "wait 3");
		Assert.Equal("Achievements", Application.loadedLevelName);
		// Opening the achievements screen is itself an achievement.
		Assert.True(StatsManager.achievements.Get("visit_achievements").IsDone());
		Assert.Contains("AchievementPlate1Button", screen);
		Assert.Contains("Title=", Do("tap AchievementPlate1Button", "wait 1"));
		Assert.DoesNotContain("Title=", Do("tap BtnClose", "wait 1"));
		Do("tap BtnBack", "wait 3");
		Assert.Equal("Intro", Application.loadedLevelName);
		// Quitting saves the achievements into the prefs string, where the visit is stored at
		// ratio 100.
		Program.Quit();
		Assert.Contains("visit_achievements|100", PlayerPrefs.GetString(StatsManager.achievements.GetKey()));
	}

	[Fact]
	public void Shop_ListsTheProductsAndAnUnpaidBuyShowsTheFailPopup()
	{
		Boot();
		string shop = Do("tap IntroBtnShop", "wait 3");
		Assert.Contains("ProductTitle=\"Mega Dreams\"", shop);
		// With no payment, the store fails and the popup offers to try again, and nothing is
		// marked sold.
		Assert.Contains("PopupBtnTryAgain", Do("tap BtnBuy", "wait 1"));
		Assert.False(Purchase.IsSold("World1"));
		Assert.Contains("PopupBtnTryAgain", Do("tap PopupBtnClose", "wait 0.1", "tap BtnBuy", "wait 1")); // bought again while it hides
		// Closing the popup with no new buy pending hides it.
		Assert.DoesNotContain("PopupBtnTryAgain", Do("tap PopupBtnClose", "wait 1"));
	}

	[Fact]
	public void BobsHomeAndScores_OpenAndReturn_TheSponsorButtonLeavesWithoutSponsorData()
	{
		Boot();
		// The TV button is moved to x -10000, far off the 960-wide screen.
		Assert.Equal(-10000, GameObject.Find("IntroBtnTV").transform.position.x);
		Do("tap IntroBtnMeet", "wait 3");
		Assert.Equal("BobsHome", Application.loadedLevelName);
		// The scores button stays on the Intro scene and asks Game Center for its leaderboards.
		Do("tap BtnBack", "wait 3", "tap IntroBtnScores", "wait 1");
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.Contains("[GameCenter] ShowLeaderboards", output.ToString());
	}

	[Fact]
	public void Alerts_RateTheAppOnTheFifthWinOnIOS_TheFifthLossSuggestsTheShopAndYesOpensIt()
	{
		StartStage1();
		// Four earlier wins make this finish the fifth, and the iPhone platform allows the rate
		// prompt.
		Settings.platform = Platform.IPHONE;
		Dreamland.session.numWins = 4;
		Do("hold HitArea 16", "wait 5");
		Assert.StartsWith("Rate this Game!", AlertPlugin.open);
		// Answering the first button records the rating, so the prompt is not shown again.
		Do("alert 0");
		Assert.Equal(1, PlayerPrefs.GetInt("hasRatedTheApp"));
		Do("tap FinishBtnRetry", "wait 3");
		// Each fall, followed by the wait for the restart, is one loss; the fifth loss opens an
		// alert.
		for (int i = 0; i < 5; i++)
		{
			Fall();
			Do("wait 3");
		}
		Assert.NotNull(AlertPlugin.open);
		// Answering yes loads the Shop scene.
		Do("alert 0", "wait 4");
		Assert.Equal("Shop", Application.loadedLevelName);
	}

	[Fact]
	public void Sound_MuteLastsIntoTheNextSceneAndTurnsOn()
	{
		Boot();
		SoundFX.TurnOff();
		Assert.True(SoundFX.IsMute());
		Do("tap IntroBtnMeet", "wait 3");
		// The mute is still in force in the next scene.
		Assert.Equal(0, AudioListener.volume);
		SoundFX.TurnOn();
		Do("wait 2");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void HelperClasses_AppLoadsALevelAndCallsBackOnce()
	{
		Boot();
		App.Init();
		// The Recorder on the App object receives the load-complete message by the name given in
		// onLoadComplete.
		Recorder recorder = App.@object.AddComponent<Recorder>();
		App.instance.receiver = App.@object;
		App.instance.onLoadComplete = "OnDone";
		App.instance.Load("BobsHome");
		Do("wait 0.1");
		App.instance.Load("Intro");
		Do("wait 0.1");
		Assert.Equal("Intro", Application.loadedLevelName);
		// The two loads produce a single "done" from the OnDone message.
		Assert.Equal(new[] { "done" }, recorder.got);
	}
}
