// Rule tests: stage locks and stars, scores, achievements and purchases, each read from what the
// game's own code computed on the engine stand-in.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Records the messages the game sends to its object.</summary>
public class Recorder : MonoBehaviour
{
	/// <summary>
	/// Messages in the order they arrive; each method below handles the message of its own name.
	/// </summary>
	public List<string> got = new List<string>();
	void OnDone() { got.Add("done"); }
	void OnTime() { got.Add("time"); }
	void Reset() { got.Add("Reset"); }
	void OnState(string state) { got.Add(state); }
	/// <summary>
	/// Prefixed with this object's name so that notes from several recorders can be told apart.
	/// </summary>
	void OnNote(object value) { got.Add(name + ":" + value); }
	void OnAchievementDone(AchievementItem item) { got.Add(item.id); }
}

public class RulesTests
{
	/// <summary>An empty engine world, prefs cleared, no purchase flags or scene loaded, the shop products loaded.</summary>
	internal static void Fresh()
	{
		// The engine is reset first; the flags below are statics that would otherwise carry from
		// one test into the next, and JobTests.Boot runs this too.
		Engine.Reset();
		PurchaseSettings.unlockAllStages = PurchaseSettings.unblockAllStages = PurchaseSettings.doubleScore = false;
		PurchaseSettings.autoSuperTrick = PurchaseSettings.removeAnimals = false;
		Settings.unlockedStages = Settings.unblockedStages = 0;
		AdMobPlugin.locked = Dreamland.adMobShown = false;
		Dreamland.sceneLoaded = null;
		// Loads the product list that the shop and IsSold read.
		Purchase.Init();
	}

	static World LoadWorld()
	{
		World world = new World("World1", 0);
		// Fills the world's stages from the World1 track data.
		world.Load("Tracks/World1");
		return world;
	}

	// One digit per stage from the first: the stars its high score reaches (0 leaves it unplayed).
	static void Play(World world, string stars)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			Stage stage = world.stages[i];
			// Digits 1 to 3 pick perfomanceTargets[0] to [2], so with "31" stage 1 gets 160, its
			// third target, and stage 2 gets its own first target.
			stage.stats.highScores.Get("score").value = stars[i] == '0' ? 0 : stage.perfomanceTargets[stars[i] - '1'];
		}
	}

	static string States(World world)
	{
		// The first letter of each stage's state: O for opened, L for locked and B for blocked.
		return string.Concat(world.stages.Select(s => s.state.ToString()[0]));
	}

	/// <summary>
	/// Eight stages at three stars make 24 stars, one short of the 25 the last two stages need; the
	/// ninth stage's extra star unblocks them, unblockAllStages lifts the blocks but opens nothing,
	/// and unlockedStages 3 opens the first four.
	/// </summary>
	[Theory]
	[InlineData("", "", "OLLLLLLLLLBB")]
	[InlineData("111", "", "OOOOLLLLLLBB")]
	[InlineData("33333333", "", "OOOOOOOOOLBB")]
	[InlineData("333333331", "", "OOOOOOOOOOLL")]
	[InlineData("", "unlockAllStages", "OOOOOOOOOOOO")]
	[InlineData("", "unblockAllStages", "OLLLLLLLLLLL")]
	[InlineData("", "unlockedStages", "OOOOLLLLLLBB")]
	public void UpdateLocks_OpensLocksAndBlocksByPlayStarsAndPurchases(string stars, string flag, string expected)
	{
		Fresh();
		World world = LoadWorld();
		Play(world, stars);
		PurchaseSettings.unlockAllStages = flag == "unlockAllStages";
		PurchaseSettings.unblockAllStages = flag == "unblockAllStages";
		Settings.unlockedStages = flag == "unlockedStages" ? 3 : 0;
		world.UpdateLocks();
		// Set back to 0 so that the value does not leak into later tests.
		Settings.unlockedStages = 0;
		Assert.Equal(expected, States(world));
	}

	[Fact]
	public void ComputeScores_SumsStageHighScoresAndTellsWhenStarsUnblockAPack()
	{
		Fresh();
		World world = LoadWorld();
		Play(world, "33333333");
		world.ComputeScores();
		// Eight stages at three stars give 24 stars, which is below the 25 that the first blocked
		// stage needs.
		Assert.Equal(24, world.GetTotalStars());
		Assert.False(world.hasNewUnblockStages);
		Assert.Equal(world.stages.Sum(s => s.stats.highScores.Get("score").value), world.highScores.Get("score").value);
		Assert.Equal(25, world.StarsNeededToUnlockStage(world.FirstBlockedStageIndex()));

		// One more star makes 25, which unblocks the pack, so no blocked stage is left.
		Play(world, "333333331");
		world.ComputeScores();
		Assert.True(world.hasNewUnblockStages);
		Assert.Equal(-1, world.FirstBlockedStageIndex());
		// A new World that is not loaded from the tracks reads the same total, so ComputeScores
		// saved it.
		Assert.Equal(world.stages.Sum(s => s.stats.highScores.Get("score").value), new World("World1", 0).highScores.Get("score").value);
	}

	[Theory]
	[InlineData(false, 290)]
	[InlineData(true, 580)]
	public void AddScore_CountsEventsCombosAndDoublesWhenBought(bool doubleScore, int expected)
	{
		Fresh();
		PurchaseSettings.doubleScore = doubleScore;
		Stage stage = LoadWorld().stages[0];
		// Reset clears any earlier run before the events are counted.
		stage.Reset();
		stage.AddCoin();
		stage.AddTrick();
		stage.AddTrick();
		stage.FinishTricks(); // two tricks make no combo
		for (int i = 0; i < 3; i++) stage.AddTrick();
		stage.FinishTricks(); // three make one: 3 more base points
		stage.AddSuperTrick();
		// Cleared before the asserts so that a failure leaves no bought double score behind.
		PurchaseSettings.doubleScore = false;
		// Buying double score gives twice the single score: 580 against 290.
		Assert.Equal(expected, stage.stats.score);
		// The super trick counts among the six tricks, and tricksInRow ends at 0.
		Assert.Equal(new[] { 1, 6, 1, 1, 3, 0 }, new[] { stage.stats.coins, stage.stats.tricks, stage.stats.superTricks, stage.stats.combos, stage.stats.bestCombo, stage.stats.tricksInRow });
	}

	[Fact]
	public void Performance_CountsTargetsReached_AndFinishKeepsTheBestRun()
	{
		Fresh();
		Stage stage = LoadWorld().stages[0]; // targetScore 160
		Assert.Equal(new[] { 10, 80, 160 }, stage.perfomanceTargets);
		// A target counts once the score reaches it: 10 gives one star and 80 gives two.
		Assert.Equal(new[] { 0, 1, 1, 2, 3 }, new[] { 9, 10, 79, 80, 160 }.Select(stage.GetPerformanceBasedOnScore));

		stage.Reset();
		// Ten coins score 100, which reaches 80 but not 160, so the run earns two stars.
		for (int i = 0; i < 10; i++) stage.AddCoin();
		stage.Finish();
		Assert.True(stage.stats.hasBeatHighScore);
		Assert.Equal(2, stage.GetHighScorePerformance());
		stage.Reset();
		stage.AddCoin();
		stage.Finish();
		Assert.False(stage.stats.hasBeatHighScore);

		Stage reloaded = new Stage(0);
		// The score keeps the better run at 100, while coins read 11, the 10 and 1 of both runs
		// added.
		Assert.Equal(100, reloaded.stats.highScores.Get("score").value);
		Assert.Equal(11, reloaded.stats.highScores.Get("coins").value);
		Assert.True(reloaded.WasPlayed());
	}

	[Fact]
	public void Scores_SyncKeepsTheLarger_AppendAdds_SaveAndLoadRoundTrip()
	{
		Fresh();
		Scores a = new Scores("a");
		a.Add("score").value = 50;
		a.Add("coins").value = 7;
		Scores b = new Scores("b");
		b.Add("score").value = 80;
		b.Add("coins").value = 3;
		b.Add("combos").value = 2;

		// Sync keeps the larger value for each id and takes ids that a is missing: 80, 7, and
		// combos 2.
		a.Sync(b);
		Assert.Equal(new float[] { 80, 7, 2 }, new[] { "score", "coins", "combos" }.Select(id => a.Get(id).value));
		// Append adds value by value: 80+80, 7+3 and 2+2.
		a.Append(b);
		Assert.Equal(new float[] { 160, 10, 4 }, new[] { "score", "coins", "combos" }.Select(id => a.Get(id).value));

		a.Get("coins").value = 10.5f;
		a.Save();
		Scores loaded = new Scores("a");
		loaded.Add("specials").value = 1;
		// Load keeps ids that were not saved, such as specials, and reads 10.5 back as a float.
		loaded.Load();
		Assert.Equal(new float[] { 160, 10.5f, 4, 1 }, new[] { "score", "coins", "combos", "specials" }.Select(id => loaded.Get(id).value));
	}

	[Fact]
	public void Achievements_IncreaseToDoneAt100_NotifyOnce_SaveAndLoad()
	{
		Fresh();
		Recorder receiver = new GameObject("receiver").AddComponent<Recorder>();
		StatsManager.LoadAchievements();
		Achievements achievements = StatsManager.achievements;
		achievements.receiver = receiver.gameObject;

		// 499 steps of 0.2 stay under 100.
		for (int i = 0; i < 499; i++) achievements.Increase("coins_500", 0.2f);
		Assert.False(achievements.Get("coins_500").IsDone());
		achievements.Increase("coins_500", 0.2f); // 500 float steps of 0.2 fall just short of 100
		Assert.True(achievements.Get("coins_500").IsDone());
		// A step after done and a second Done on visit_shop each send no further message.
		achievements.Increase("coins_500", 0.2f);
		achievements.Done("visit_shop");
		achievements.Done("visit_shop");
		// An increase of 30 gives a ratio of 30.
		achievements.Increase("try_10_times", 30);
		int index = achievements.Get("coins_500").index;
		achievements.Add("coins_500", "Coins", "500 coins", "coins"); // added again, it keeps its slot and progress
		Assert.Same(achievements.Get("coins_500"), achievements.GetByIndex(index));
		Assert.Equal(100, achievements.Get("coins_500").ratio);
		Assert.Equal(new[] { "coins_500", "visit_shop" }, receiver.got);
		Assert.Equal(2, achievements.GetDoneLength());

		StatsManager.SaveAchievements();
		StatsManager.LoadAchievements();
		// Loading builds a new Achievements object from the saved prefs, with every ratio kept.
		Assert.NotSame(achievements, StatsManager.achievements);
		Assert.Equal(new[] { 100f, 100f, 30f, 0f }, new[] { "coins_500", "visit_shop", "try_10_times", "combo_6" }.Select(id => StatsManager.achievements.Get(id).ratio));
		Assert.True(StatsManager.achievements.Get("visit_shop").IsDone());
	}

	static ShopScreen BootShop()
	{
		Fresh();
		// Registers the scenes and boots straight into the Shop, skipping the intro.
		Scenes.RegisterAll();
		Engine.Boot("Shop");
		Program.Wait(0.5f);
		return GameObject.Find("ShopScreen").GetComponent<ShopScreen>();
	}

	static string Buy(ShopScreen shop, string id)
	{
		// The purchase is started as a coroutine, and the wait lets the store answer and the popup
		// appear.
		shop.StartCoroutine(shop.StartPurchase(id));
		Program.Wait(1);
		string message = GameObject.Find("PopupMessage").GetComponent<TextMesh>().text;
		((ShopPopup)shop.GetComponentInChildren(typeof(ShopPopup))).OnBtnCloseClick();
		Program.Wait(1);
		return message;
	}

	[Fact]
	public void Purchase_StoreAnswersFailUnlessTheTestPays_ThenSettingsLocksAndAdsFollow()
	{
		ShopScreen shop = BootShop();
		World world = Dreamland.GetCurrentWorld();
		Assert.Equal("OLLLLLLLLLBB", States(world));

		Assert.Equal("Your request could not\nbe completed.", Buy(shop, "LevelsUnlocked"));
		Assert.False(Purchase.IsSold("LevelsUnlocked"));
		Assert.False(PurchaseSettings.unlockAllStages || AdMobPlugin.locked);
		Assert.Equal("OLLLLLLLLLBB", States(world));

		// Only the next purchase is paid, so the DoubleScore buy below fails again.
		StorePlugin.PayNextPurchaseForTest();
		Assert.Equal(Purchase.GetItem("LevelsUnlocked").purchaseMessage, Buy(shop, "LevelsUnlocked"));
		// Buying LevelsUnlocked also marks World1 sold, opens and unblocks every stage and locks
		// the ads, but does not turn on double score.
		Assert.True(Purchase.IsSold("LevelsUnlocked") && Purchase.IsSold("World1"));
		Assert.Equal(1, PlayerPrefs.GetInt("PurchaseItem-LevelsUnlocked"));
		Assert.True(PurchaseSettings.unlockAllStages && PurchaseSettings.unblockAllStages);
		Assert.False(PurchaseSettings.doubleScore);
		Assert.True(AdMobPlugin.locked);
		Assert.Equal("OOOOOOOOOOOO", States(world));

		Assert.Equal("Your request could not\nbe completed.", Buy(shop, "DoubleScore"));
		Assert.False(Purchase.IsSold("DoubleScore") || PurchaseSettings.doubleScore);
	}
}
