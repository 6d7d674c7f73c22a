// The scenes Intro, Shop, Achievements, BobsHome and Empty, the prefabs Credits, MoreLevelsPanel and
// PurchasePanel, and the singletons every scene starts with: the objects the scripts find by name or
// tag, with the components and inspector fields they read. The UI camera shows screen pixels (one
// unit a pixel, 0,0 the screen centre); the builders (GNode, GSprite, GButton...) are in Scenes.Game.cs.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Registers every scene and prefab with the engine stand-in.</summary>
	public static void RegisterAll()
	{
		Engine.RegisterScene("Intro", BuildIntro);
		Engine.RegisterScene("Shop", BuildShop);
		Engine.RegisterScene("Achievements", BuildAchievements);
		Engine.RegisterScene("BobsHome", BuildBobsHome);
		Engine.RegisterScene("Empty", delegate { });
		Engine.RegisterPrefab("Prefabs/Credits", BuildCredits);
		Engine.RegisterPrefab("Prefabs/MoreLevelsPanel", BuildMoreLevelsPanel);
		Engine.RegisterPrefab("Prefabs/PurchasePanel", BuildPurchasePanel);
		RegisterGame();
	}

	/// <summary>Every sound id the scripts ask SoundFX for.</summary>
	static readonly string[] soundIds = {
		"MainTheme", "MainTheme0", "MainTheme1", "MainTheme2", "Tap", "TapDream", "Owl", "Bunny", "AchievementReport",
		"BeginWalk", "Coin", "Coyote", "Crash", "CrashFloor", "Crow", "Eagle", "Grind", "Impulse", "Land", "Net",
		"Run1", "Run2", "Sky", "SlowDown", "SpeedUp", "Tail", "Trick", "TrickSlow",
		"Bob-AhMuleque", "Bob-NossaMalandro", "Bob-Risada", "Bob-Toma", "Bob-UHUCurto", "Bob-UHULongo" };

	/// <summary>
	/// The singletons each scene starts with, created first so they wake before the scripts that read
	/// them: the UI camera (tag CameraUI), SoundFX with its playlist, the Loading overlay and the
	/// achievement report. The kept copies from an earlier scene make the new ones destroy themselves.
	/// </summary>
	public static GameObject Common()
	{
		GameObject cam = GNode("CameraUI", null, 0, 0, -100);
		cam.tag = "CameraUI";
		GCamera(cam, 320);
		cam.AddComponent<CameraUI>();

		GameObject sound = GNode("SoundFX", null, 0, 0, 0);
		sound.AddComponent<AudioListener>();
		SoundItem[] playlist = new SoundItem[soundIds.Length];
		for (int i = 0; i < playlist.Length; i++) playlist[i] = new SoundItem { id = soundIds[i], audio = new AudioClip { name = soundIds[i] } };
		sound.AddComponent<SoundFX>().playlist = playlist;

		GameObject loading = GNode("Loading", null, 0, 3500, -15);
		GSprite("LoadingGlow", loading, 0, 0, 0);
		GSprite("LoadingImg", loading, 0, -200, -0.1f);
		loading.AddComponent<Loading>();

		GameObject report = GNode("AchievementReport", null, 0, 0, -14);
		AchievementReport reporter = report.AddComponent<AchievementReport>();
		reporter.container = GTween("AchievementReportContainer", report, 0, 220, 0);
		reporter.icon = GSprite("AchievementReportIcon", reporter.container.gameObject, -150, 0, -0.1f).renderer;
		reporter.title = GText("AchievementReportTitle", reporter.container.gameObject, 0, 0, -0.1f, "");
		reporter.explosion = GNode("AchievementReportExplosion", report, 0, 220, 0).AddComponent<ParticleEmitter>();
		return cam;
	}

	/// <summary>A tappable sprite scaled to w by h, its box one unit: scripts that rescale it keep the box on the sprite.</summary>
	static GameObject ScaledButton(string name, GameObject parent, float x, float y, float z, float w, float h)
	{
		GameObject o = GButton(name, parent, x, y, z, 1, 1);
		o.transform.localScale = new Vector3(w, h, 1);
		return o;
	}

	/// <summary>A Button component the scripts read from a field; receiver null means the button itself.</summary>
	static Button AddButton(GameObject o, GameObject receiver, string onRelease)
	{
		Button button = o.AddComponent<Button>();
		button.receiver = receiver;
		button.onRelease = onRelease;
		return button;
	}

	// ---------------------------------------------------------------- Intro: home screen and stage select

	static void BuildIntro()
	{
		Common();
		GameObject intro = GNode("Intro", null, 0, 0, 0);
		Intro script = intro.AddComponent<Intro>();
		// The home screen moves down out of view when Play lifts the view above the clouds.
		GameObject sky = GNode("IntroGroupSky", intro, 0, 0, 0);
		GButton("IntroPlay", sky, 0, -40, 0, 240, 120);
		GButton("IntroBtnAchievements", sky, -380, -250, 0, 100, 100);
		GButton("IntroBtnScores", sky, -260, -250, 0, 100, 100);
		script.btnMeet = AddButton(GButton("IntroBtnMeet", sky, 260, -250, 0, 100, 100), intro, "OnBtnMeetClick");
		GButton("IntroBtnShop", sky, 380, -250, 0, 100, 100);
		GSprite("IntroBtnTVContent", GButton("IntroBtnTV", sky, 370, 230, 0, 160, 100), 0, 0, -0.1f);
		GSprite("IntroGrass", intro, 0, -270, 2);
		GSprite("IntroClouds", intro, 0, -600, 3);
		GSprite("IntroGlow", intro, 0, 0, -12);
		BuildStageSelect(intro);
	}

	/// <summary>The stage select, a child of Intro (its back button sends GoToSky to the parent), parked above the view.</summary>
	static void BuildStageSelect(GameObject intro)
	{
		GameObject select = GNode("StageSelect", intro, 0, 1200, 0);
		GameObject menu = GNode("StageMenu", select, 0, 0, 0);

		// The templates the menu clones: a stage (moved far below) and a pack's unlock screen.
		GameObject item = GNode("StageItem", menu, 0, 0, 0);
		GBox(item, 0, 0, 150, 150);
		item.layer = 9;
		StageItem stage = item.AddComponent<StageItem>();
		stage.button = AddButton(item, item, "OnRelease");
		stage.icon = GSprite("StageItemIcon", item, 0, 0, -0.5f);
		stage.icon.transform.localScale = new Vector3(136, 132, 1);
		stage.label = GText("StageItemLabel", item, 0, 0, -1, "");
		stage.bubbles = GNode("StageItemBubbles", item, 0, -70, -1);
		for (int i = 0; i < 3; i++) GTween("StageItemBubble" + i, stage.bubbles, i * 30 - 30, 0, 0);
		stage.cloudCookie = GNode("StageItemCookie", item, 0, 0, -1).AddComponent<ParticleEmitter>();

		GameObject unlock = GNode("UnlockScreen", menu, 0, 0, -2);
		UnlockScreen screen = unlock.AddComponent<UnlockScreen>();
		screen.starsCurrent = GText("UnlockStarsCurrent", unlock, -100, 60, 0, "");
		screen.starsCurrentShadow = GText("UnlockStarsCurrentShadow", unlock, -98, 58, 0.1f, "");
		screen.starsNeeded = GText("UnlockStarsNeeded", unlock, 100, 60, 0, "");
		screen.starsNeededShadow = GText("UnlockStarsNeededShadow", unlock, 102, 58, 0.1f, "");
		screen.amountFrom = GText("UnlockAmountFrom", unlock, -60, -60, 0, "");
		screen.amountTo = GText("UnlockAmountTo", unlock, 60, -60, 0, "");
		menu.AddComponent<MenuSlider>();
		menu.AddComponent<StageMenu>();

		GameObject ui = GNode("StageSelectUI", select, 0, 0, -1);
		GButton("StageSelectBtnBack", ui, -400, 260, 0, 100, 80);
		ScaledButton("BtnShop", ui, 330, 262, 0, 256, 128);
		GText("TotalScoreLabel", ui, -100, 270, 0, "");
		GText("TotalScoreLabelShadow", ui, -98, 268, 0.1f, "");
		GText("TotalStarsLabel", ui, 100, 270, 0, "");
		GText("TotalStarsLabelShadow", ui, 102, 268, 0.1f, "");
		GTween("StageSelectGlow", select, 0, 0, -3);

		GameObject marker = GNode("MenuPageMarker", select, 0, -270, -1);
		GText("MenuPageBulletNumber", GSprite("MenuPageBullet", marker, 0, 0, 0), 0, 0, -0.1f, "");
		marker.AddComponent<MenuPageMarker>();
		GSprite("ArrowMenuLeft", select, -455, -10, -1).AddComponent<LevelSelectArrow>();
		GSprite("ArrowMenuRight", select, 455, -10, -1).AddComponent<LevelSelectArrow>();
		select.AddComponent<StageSelect>();
	}

	// ---------------------------------------------------------------- Shop

	static void BuildShop()
	{
		Common();
		GameObject shop = GNode("ShopScreen", null, 0, 0, 0);
		GButton("BtnBack", shop, -400, 260, -1, 100, 80);

		// The list scrolls the product rows; Product is the row the screen clones (and parks at y 10000).
		GameObject list = GNode("ProductList", shop, 0, 0, 0);
		GameObject row = GNode("Product", list, 0, 0, 0);
		Product product = row.AddComponent<Product>();
		product.@base = GSprite("ProductBase", row, 0, 0, 1);
		product.icon = GSprite("ProductIcon", row, -340, 0, 0).renderer;
		product.title = GText("ProductTitle", row, -100, 60, 0, "");
		product.titleBg = GText("ProductTitleShadow", row, -98, 58, 0.1f, "");
		product.descr = GText("ProductDescription", row, -100, 0, 0, "");
		product.btnBuy = AddButton(GButton("BtnBuy", row, 320, 20, -0.5f, 160, 80), null, null);
		product.priceContainer = GNode("ProductPrice", row, 320, -60, 0);
		product.price = GText("ProductPriceLabel", product.priceContainer, 0, 0, 0, "");
		product.priceBg = GText("ProductPriceShadow", product.priceContainer, 2, -2, 0.1f, "");
		product.@checked = GSprite("ProductChecked", row, 320, 20, 0);
		list.AddComponent<ProductList>();

		// The purchase popup, a child of the screen: it sends OnPopupClose upwards.
		GameObject popupObject = GNode("Popup", shop, 0, 0, -6);
		ShopPopup popup = popupObject.AddComponent<ShopPopup>();
		popup.glow = GTween("PopupGlow", popupObject, 0, 0, 0.5f);
		popup.container = GTween("PopupContainer", popupObject, 0, 0, 0);
		GameObject box = popup.container.gameObject;
		popup.messageTitle = GTween("PopupMessageTitle", box, 0, 120, -0.1f);
		popup.processing = GTween("PopupProcessing", box, 0, 120, -0.1f);
		popup.spinner = GTween("PopupSpinner", box, 0, 0, -0.1f);
		popup.message = GText("PopupMessage", box, 0, 20, -0.2f, "");
		popup.btnClose = AddButton(GButton("PopupBtnClose", box, 250, 150, -0.5f, 80, 80), null, null);
		popup.btnOk = AddButton(GButton("PopupBtnOk", box, 0, -120, -0.5f, 160, 80), null, null);
		popup.btnTryAgain = AddButton(GButton("PopupBtnTryAgain", box, 0, -120, -0.5f, 200, 80), null, null);
		shop.AddComponent<ShopScreen>();
	}

	// ---------------------------------------------------------------- Achievements

	static void BuildAchievements()
	{
		Common();
		GameObject screen = GNode("AchievementsScreen", null, 0, 0, 0);
		GSprite("Wall", screen, 0, 0, 5);
		// The container rests 1100 left of where it starts, so the first plates show first.
		GameObject container = GNode("Container", screen, 1700, 0, 0);
		GameObject shelf = GNode("AchievementShelf", container, 0, 100, 0);
		for (int i = 1; i <= 4; i++)
		{
			GameObject plate = GNode("AchievementPlate" + i, shelf, (i - 1) * 230, 0, 0);
			plate.AddComponent<AchievementPlate>();
			GameObject hit = GButton("AchievementPlate" + i + "Button", plate, 0, 0, 0, 200, 180);
			AddButton(hit, null, null);
			AchievementPlateContainer inside = hit.AddComponent<AchievementPlateContainer>();
			inside.number0 = GMovie(GSprite("AchievementPlate" + i + "Number0", hit, -20, 0, -0.1f), 10, "Digits");
			inside.number1 = GMovie(GSprite("AchievementPlate" + i + "Number1", hit, 20, 0, -0.1f), 10, "Digits");
			inside.image = GSprite("AchievementPlate" + i + "Icon", hit, 0, 0, -0.1f).renderer;
			inside.highlight = GSprite("AchievementPlate" + i + "Highlight", hit, 0, 0, -0.2f);
		}
		shelf.AddComponent<AchievementShelf>();
		GSprite("Foreground", screen, 0, -290, -2);
		GButton("BtnBack", screen, -400, 260, -3, 100, 80);
		for (int i = 0; i < 2; i++)
		{
			GMovie(GSprite("UnlockedNumber" + i, screen, 260 + 30 * i, 270, -1), 10, "Digits");
			GMovie(GSprite("TotalNumber" + i, screen, 380 + 30 * i, 270, -1), 10, "Digits");
		}

		// The details popup; its close button moves under Base when it wakes.
		GameObject details = GNode("Details", null, 0, 0, -6);
		GTween("Glow", details, 0, 0, 0.5f);
		GameObject panel = GTween("Base", details, 0, 0, 0).gameObject;
		GSprite("Image", panel, 0, 80, -0.1f);
		GText("Title", panel, 0, 0, -0.1f, "");
		GText("Description", panel, 0, -50, -0.1f, "");
		GText("Description2", panel, 0, -80, -0.1f, "");
		GButton("BtnClose", details, 250, 150, -0.5f, 80, 80).AddComponent<TweenableGameObject>();
		details.AddComponent<AchievementDetails>();
		screen.AddComponent<AchievementsScreen>();
	}

	// ---------------------------------------------------------------- Bob's home

	static void BuildBobsHome()
	{
		Common();
		GameObject home = GNode("BobsHome", null, 0, 0, 0);
		GButton("BtnBack", home, -400, 260, -1, 100, 80);
		home.AddComponent<BobsHome>();
	}

	// ---------------------------------------------------------------- prefabs

	static GameObject BuildCredits()
	{
		GameObject credits = GNode("Credits", null, 0, 0, -10);
		GTween("Credit0", credits, 0, 0, 0);
		GTween("Credit1", credits, 0, 0, -0.1f);
		credits.AddComponent<Credits>();
		return credits;
	}

	static GameObject BuildMoreLevelsPanel()
	{
		GameObject panel = GNode("MoreLevelsPanel", null, 0, 0, -8);
		GTween("MoreLevelsPanelGlow", panel, 0, 0, 0.5f);
		GButton("MoreLevelsPanelBtnClose", GTween("MoreLevelsPanelContainer", panel, 0, 0, 0).gameObject, 250, 150, -0.5f, 80, 80);
		panel.AddComponent<MoreLevelsPanel>();
		return panel;
	}

	static GameObject BuildPurchasePanel()
	{
		GameObject panel = GNode("PurchasePanel", null, 0, 0, -9);
		GTween("PurchasePanelGlow", panel, 0, 0, 0.5f);
		GameObject box = GTween("PurchasePanelContainer", panel, 0, 0, 0).gameObject;
		GButton("PurchasePanelBtnClose", box, 300, 170, -0.5f, 80, 80);
		GButton("PurchasePanelBtnBuy", box, 0, -120, -0.5f, 200, 80);
		GText("PurchasePanelText", box, 0, 40, -0.1f, "Open every stage pack?");
		GText("PurchasePanelConfirm", box, 0, 40, -0.1f, "Please wait...");
		GSprite("PurchasePanelSpinner", box, 0, -20, -0.2f).AddComponent<Spinner>();
		panel.AddComponent<PurchasePanel>();
		return panel;
	}
}
