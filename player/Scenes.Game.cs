// The Game scene, its prefabs and the track pieces: the objects the scripts find by name or tag,
// with the components and inspector fields they read. World units for the track (z 0), screen pixels
// for the UI (z -11 and nearer the UI camera, away from the track so the two never touch).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Nothing is built here: each path is only stored with its builder. Engine.Prefab runs a
	/// builder on the first lookup of its path and keeps the result. RegisterPrefab drops any kept
	/// result, so registering a path again rebuilds it from the new builder.
	/// </summary>
	static void RegisterGame()
	{
		Engine.RegisterScene("Game", BuildGame);
		// Engine.Prefab raises prefabDepth while a builder runs, and Engine.Created adds an object
		// to the scene list only at depth zero, so these objects stay templates outside the scene
		// until cloned.
		Engine.RegisterPrefab("Prefabs/LevelIntro", BuildLevelIntro);
		Engine.RegisterPrefab("Prefabs/StageFinishScreen", BuildStageFinishScreen);
		Engine.RegisterPrefab("Prefabs/TutorialPanel", BuildTutorialPanel);
		Engine.RegisterPrefab("Prefabs/FingerIndication", BuildFingerIndication);
		// The start point is tagged as well as named, so a tag search finds it.
		Engine.RegisterPrefab("Default/StartPoint", () => { GameObject o = GNode("StartPoint", null, 0, 0, 0); o.tag = "StartPoint"; o.AddComponent<StartPoint>(); return o; });
		// The box is centred at (0.5, 25) and is 1 by 50, so it covers x 0 to 1 and y 0 to 50
		// above the placed point, 4 deep.
		Engine.RegisterPrefab("Default/FinishPoint", () => GTrigger<FinishPoint>("FinishPoint", 0.5f, 25, 1, 50));
		// Centre (2.5, -1) and size 5 by 2 make a trigger over x 0 to 5 and y -2 to 0, a band just
		// under the ground top.
		Engine.RegisterPrefab("Default/DeathZone", () => GTrigger<DeathZone>("DeathZone", 2.5f, -1, 5, 2));
		// A trigger sphere of radius 12 around the point, much wider than the boxes of the other
		// markers.
		Engine.RegisterPrefab("Default/WarnPoint", () => { GameObject o = GNode("WarnPoint", null, 0, 0, 0); GSphere(o, 12).isTrigger = true; o.AddComponent<WarnPoint>(); return o; });
		// The length sets both colliders and the finish node, so Flat spans x 0 to 20 and FlatLong
		// spans x 0 to 100.
		Engine.RegisterPrefab("Module/Flat", () => BuildGround("Flat", 20));
		Engine.RegisterPrefab("Module/FlatLong", () => BuildGround("FlatLong", 100));
		Engine.RegisterPrefab("Module/Rail", BuildRail);
		Engine.RegisterPrefab("ModuleSpecial/Quarter", BuildQuarter);
		Engine.RegisterPrefab("Item/Coin", () => BuildCoin(null, 0));
		// Five coins are made as children at x 0, 2, 4, 6 and 8, each 0.5 up.
		Engine.RegisterPrefab("Item/CoinRow", () => { GameObject o = GNode("CoinRow", null, 0, 0, 0); for (int i = 0; i < 5; i++) BuildCoin(o, i * 2); return o; });
		Engine.RegisterPrefab("Item/Impulse", () => BuildImpulse("Impulse", 1));
		// The second argument names the looping scene that the animal's Movie starts in, and every
		// animal also gets a play-once Hit scene.
		Engine.RegisterPrefab("NPC/Bunny", () => BuildAnimal<Bunny>("Bunny", "Idle"));
		Engine.RegisterPrefab("NPC/Coyote", () => BuildAnimal<Coyote>("Coyote", "Idle"));
		Engine.RegisterPrefab("NPC/Crow", () => BuildAnimal<Crow>("Crow", "Fly"));
		Engine.RegisterPrefab("NPC/Eagle", () => BuildAnimal<Eagle>("Eagle", "Fly"));
		// At z 1 the tree sits behind the track plane at z 0.
		Engine.RegisterPrefab("Decoration/Tree", () => { GameObject o = GSprite("Tree", null, 0, 0, 1); o.AddComponent<DynamicObject>(); return o; });
	}

	// ---------------------------------------------------------------- the scene

	static void BuildGame()
	{
		Common();
		// LoadNow runs this with building set and wakes the new objects only after it returns, in
		// order of creation. So the order of AddComponent calls below sets the wake order, and
		// every object here already exists when any Awake runs.
		GameObject game = GNode("Game", null, 0, 0, 0);
		game.AddComponent<Game>();

		// The camera is a child of Game, 50 in front of the track plane at z 0 and 10 up.
		GameObject cam = GNode("MainCamera", game, 0, 10, -50);
		// Camera.main looks up this tag, and the engine's visibility pass measures every renderer
		// against that camera.
		cam.tag = "MainCamera";
		MainCamera mainCamera = cam.AddComponent<MainCamera>();
		// Orthographic size is the half-height in world units: at size 8 the main view is 16 units
		// tall, and on a 3:2 screen it is 24 wide.
		mainCamera.cameraMain = GCamera(cam, 8);
		// The background and foreground cameras are children at the main camera's spot, with size
		// 5, a narrower view than the main camera's 8.
		mainCamera.cameraBG = GCamera(GNode("CameraBG", cam, 0, 0, 0), 5);
		mainCamera.cameraFG = GCamera(GNode("CameraFG", cam, 0, 0, 0), 5);

		BuildSkater(game);
		// These two nodes are made at the root, not under Game, and carry no components.
		GNode("CloudsMoving", null, 0, 60, 5);
		GNode("Wind", null, 0, 20, 5);
		BuildGameUI();
	}

	static void BuildSkater(GameObject game)
	{
		// The skater starts 5000 below the track plane, as a child of Game.
		GameObject skater = GNode("Skater", game, 0, -5000, 0);
		skater.AddComponent<Rigidbody>();
		// A 0.8 by 0.8 body box, centred on the skater's origin, reaching from y -0.4 to 0.4.
		GBox(skater, 0, 0, 0.8f, 0.8f);
		// Each scene gets 4 frames. Start comes first, so the Movie wakes in it, and only the ids
		// ending in * loop. Each of the three string pieces joins with a single leading space, so
		// the split yields no empty id.
		GMovie(GSprite("Bob", skater, 0, 0.6f, 0), 4, "Start NormalLand InverseLand NormalOllie InverseOllie NormalSpin InverseSpin NormalFlip"
			+ " InverseFlip NormalSwitch InverseSwitch NormalSwitchOllie InverseSwitchOllie JapanIn JapanOut JapanLand 900In 900Out Drop"
			+ " NormalWalking* InverseWalking* NormalSpeeding* InverseSpeeding* NormalFlying* InverseFlying* NormalGrinding* InverseGrinding* WinA* WinB* WinC*");
		// A trigger 1 wide and 0.3 tall on a child 0.3 below the centre, covering y -0.45 to
		// -0.15, which overlaps the bottom of the body box at -0.4.
		GBox(GNode("Skate", skater, 0, -0.3f, 0), 0, 0, 1, 0.3f).isTrigger = true;
		GSprite("SkateImg", skater, 0, -0.3f, 0);
		// Four emitters sit on children at the board's level, 0.4 below the centre.
		foreach (string name in new[] { "DustSmoke", "CloudCookie", "Sparks", "ImpulseSparks" }) GNode(name, skater, 0, -0.4f, 0).AddComponent<ParticleEmitter>();
		GNode("ImpulseTrail", skater, 0, 0, 0).AddComponent<TrailRenderer>();
		skater.AddComponent<Skater>();
		skater.AddComponent<SkaterActions>();
		skater.AddComponent<SkaterFX>();
	}

	static void BuildGameUI()
	{
		GameObject ui = GNode("GameUI", null, 0, 0, 0);
		// A full-screen 960 by 640 box at z -11, the farthest UI depth, so every nearer button
		// lies in front of it.
		GButton("HitArea", ui, 0, 0, -11, 960, 640);
		// At (420, 260) and 80 by 80, the pause button spans x 380 to 460 and y 220 to 300. That
		// is inside the hit area, whose edges are at ±480 and ±320, and at z -13 it lies in front
		// of the hit area.
		GButton("BtnPause", ui, 420, 260, -13, 80, 80);
		// The five score digits sit 30 apart, from x -420 to -300.
		GScore("Score", ui, -420, 270, -12);
		GSprite("DoubleScore", ui, -200, 270, -12);
		GSprite("SwitchSign", ui, 0, 200, -12).AddComponent<SwitchSign>();

		GameObject gap = GNode("GapWarn", ui, 0, 0, -12);
		GSprite("GapWarnImage", gap, 0, 0, 0);
		GSprite("GapWarnArrow", gap, 0, 0, 0);
		GSprite("GapWarnIcon", gap, 0, 0, 0);
		GNode("GapWarnCloudCookie", gap, 0, 0, 0).AddComponent<ParticleEmitter>();
		gap.AddComponent<GapWarn>();

		GameObject idle = GNode("IdleWarn", ui, 0, -150, -12);
		// The tween is made under IdleWarn and handed straight to the component's image field.
		idle.AddComponent<IdleWarn>().image = GTween("IdleWarnImage", idle, 0, 0, 0);

		GameObject combo = GNode("ComboPopup", ui, 0, 150, -12);
		ComboPopup popup = combo.AddComponent<ComboPopup>();
		popup.image = GTween("ComboPopupImage", combo, 0, 0, 0);
		// The label sits 60 right of the popup image and 0.5 nearer. The count is 0.2 nearer than
		// the label, and its shadow, offset (2, -2), stays at the label's depth, so the count lies
		// in front of its shadow.
		popup.label = GTween("ComboPopupLabel", combo, 60, 0, -0.5f);
		popup.textMesh = GText("ComboPopupCount", popup.label.gameObject, 0, 0, -0.2f, "0");
		popup.textMeshShadow = GText("ComboPopupCountShadow", popup.label.gameObject, 2, -2, 0, "0");

		GameObject super = GNode("SuperTrickScreen", ui, 0, 0, -14);
		// Only the title is raised, to y 200; the glows and the image stay at the screen centre.
		foreach (string name in new[] { "SuperTrickGlow", "SuperTrickGlow2", "SuperTrickTitle", "SuperTrickImage" }) GTween(name, super, 0, name == "SuperTrickTitle" ? 200 : 0, 0);
		// GTween returns the component, so .gameObject is taken to parent the bar and sparks under
		// it; the sparks sit 0.1 in front of the bar.
		GameObject timer = GTween("SuperTrickTimer", super, 0, -250, 0).gameObject;
		GTween("SuperTrickTimerBar", timer, 0, 0, 0);
		GTween("SuperTrickTimerSparks", timer, 0, 0, -0.1f);
		super.AddComponent<SuperTrickScreen>();
		// FailOverlay shares z -14 with the super-trick screen.
		GTween("FailOverlay", ui, 0, 0, -14);

		// The stage digits are made before the screen so they start before it hides itself.
		GameObject stage = GTween("PauseScreenStage", null, 0, 0, 0).gameObject;
		// Four digits 40 apart, at x -60, -20, 20 and 60, centred on the stage node.
		for (int i = 0; i < 4; i++) GDigit("StageChar" + i, stage, -60 + i * 40, 0);
		GameObject pause = GNode("PauseScreen", ui, 0, 0, -15);
		// The parent is set before the local position, so (0, 150, 0) is measured from the pause
		// screen.
		stage.transform.parent = pause.transform;
		stage.transform.localPosition = new Vector3(0, 150, 0);
		GTween("PauseScreenGlow", pause, 0, 0, 0);
		GTween("PauseScreenTitle", pause, 0, 220, 0);
		GameObject menu = GTween("PauseScreenMenu", pause, 0, 0, -0.5f).gameObject;
		// The three menu buttons are 240 by 60 and centred 80 apart, at y 70, -10 and -90, which
		// leaves 20 between them.
		GButton("BtnResume", menu, 0, 70, 0, 240, 60);
		GButton("BtnRestart", menu, 0, -10, 0, 240, 60);
		GButton("BtnLevelSelect", menu, 0, -90, 0, 240, 60);
		// Shop and Instructions sit at x ±240 below the column, 160 wide each.
		GButton("BtnShop", menu, -240, -170, 0, 160, 60);
		GButton("BtnInstructions", menu, 240, -170, 0, 160, 60);
		pause.AddComponent<PauseScreen>();

		// At z -17 the instructions lie in front of every other GameUI part.
		GameObject help = GNode("Instructions", ui, 0, 0, -17);
		Instructions instructions = help.AddComponent<Instructions>();
		instructions.glow = GTween("InstructionsGlow", help, 0, 0, 0);
		instructions.container = GTween("InstructionsContainer", help, 0, 0, -0.5f);
		GameObject slider = GNode("InstructionsSlider", instructions.container.gameObject, 0, 0, 0);
		// The pages sit one screen width apart, at x 0, 960 and 1920, the same spacing the slider
		// is given below.
		for (int i = 0; i < 3; i++) GSprite("InstructionsPage" + i, slider, i * 960, 0, 0);
		instructions.slider = slider.AddComponent<Slider>();
		instructions.slider.numPages = 3;
		instructions.slider.spacing = 960;
		// GButton supplies the collider and layer 9, and the Button component is added on top and
		// stored for Instructions.
		instructions.btnClose = GButton("InstructionsBtnClose", instructions.container.gameObject, 400, 250, -0.5f, 80, 80).AddComponent<Button>();
		ui.AddComponent<GameUI>();
	}

	// ---------------------------------------------------------------- prefabs

	static GameObject BuildLevelIntro()
	{
		// At z -18 the intro is the nearest of all the UI parts made in this file.
		GameObject intro = GNode("LevelIntro", null, 0, 0, -18);
		GSprite("LevelIntro-Top", intro, 0, 160, 0);
		GSprite("LevelIntro-Left", intro, -240, -40, 0);
		GSprite("LevelIntro-Right", intro, 240, -40, 0);
		GSprite("LevelIntro-Bar", intro, 0, -200, -0.2f);
		// The locker lies 0.2 in front of the bar and 60 to its right.
		GSprite("LevelIntro-Locker", intro, 60, -200, -0.4f);
		// Two looping ten-frame digit Movies, 80 apart at x -40 and 40.
		GMovie(GSprite("LevelIntro-Number0", intro, -40, 40, -0.2f), 10, "Digits*");
		GMovie(GSprite("LevelIntro-Number1", intro, 40, 40, -0.2f), 10, "Digits*");
		intro.AddComponent<LevelIntro>();
		return intro;
	}

	static GameObject BuildTutorialPanel()
	{
		GameObject panel = GNode("TutorialPanel", null, 0, 0, -16);
		GTween("TutorialPanelGlow", panel, 0, 0, 0);
		// The message is a 600 by 400 button that can also be tweened.
		GButton("TutorialPanelMessage", panel, 0, 0, -0.5f, 600, 400).AddComponent<TweenableGameObject>();
		panel.AddComponent<TutorialPanel>();
		return panel;
	}

	static GameObject BuildFingerIndication()
	{
		GameObject finger = GNode("FingerIndication", null, 0, -100, -16);
		FingerIndication indication = finger.AddComponent<FingerIndication>();
		indication.tween = GTween("FingerIndicationHand", finger, 0, 0, 0);
		// The tween and the Movie share the hand object. FingerPress comes first, so the Movie
		// wakes in it, and both scenes play once.
		indication.movie = GMovie(indication.tween.gameObject, 6, "FingerPress FingerRelease");
		return finger;
	}

	static GameObject BuildStageFinishScreen()
	{
		// The screen starts 10000 above its origin, at z -16.
		GameObject screen = GNode("StageFinishScreen", null, 0, 10000, -16);
		GTween("FinishBg", screen, 0, -23, 0);
		GTween("FinishTitle", screen, 0, 250, -0.2f);
		GTween("FinishHighscore", screen, 250, 150, -0.2f);
		GameObject group = GTween("FinishScoreGroup", screen, 0, 120, -0.2f).gameObject;
		GameObject score = GScore("FinishScore", group, -130, 0, 0);
		score.AddComponent<SpinScore>();

		GameObject status = GNode("FinishStatus", screen, 0, 0, -0.2f);
		// one blank placeholder title a star count, as the scene file's TextureSwitcher holds
		TextureSwitcher title = GTween("FinishStatusTitle", status, 0, 190, 0).gameObject.AddComponent<TextureSwitcher>();
		// Three textures in order of star count, each carrying only a name.
		title.textures = new Texture[] { new Texture { name = "FinishStatusTitle1Star" }, new Texture { name = "FinishStatusTitle2Stars" }, new Texture { name = "FinishStatusTitle3Stars" } };
		GTween("FinishCircles", status, 0, 30, 0);
		GNode("FinishCloudCookie", status, 0, 0, 0).AddComponent<ParticleEmitter>();
		// Counting from 1, each slot's x is -200 + i * 100, which gives -100, 0 and 100. The
		// bubble and the explosion sit at y 30, and the score text sits under them at y -20.
		for (int i = 1; i <= 3; i++)
		{
			GTween("FinishBubble" + i, status, -200 + i * 100, 30, -0.1f);
			GText("FinishScore" + i, status, -200 + i * 100, -20, -0.1f, "").gameObject.AddComponent<TweenableGameObject>();
			GNode("FinishExplosion" + i, status, -200 + i * 100, 30, 0).AddComponent<ParticleEmitter>();
		}
		status.AddComponent<FinishStatus>();

		GameObject menu = GTween("FinishMenu", screen, 0, -200, -0.4f).gameObject;
		// Retry and Exit are 140 wide at x -240 and -80, so they cover -310 to -170 and -150 to
		// -10, with 20 between them.
		GButton("FinishBtnRetry", menu, -240, 0, 0, 140, 80);
		GButton("FinishBtnExit", menu, -80, 0, 0, 140, 80);
		GButton("FinishBtnNext", menu, 160, 0, 0, 220, 80);
		GButton("FinishBtnBuyMore", menu, 160, 0, 0, 220, 80);

		// The popups wait off screen until their Show moves them in.
		GameObject unlock = GNode("FinishUnlockScreen", screen, 0, 3000, -1);
		// The glow is the popup's root tween and the container is its child, so the labels and the
		// close button all hang under the glow.
		FinishUnlockScreen unlockScreen = unlock.AddComponent<FinishUnlockScreen>();
		unlockScreen.glow = GTween("FinishUnlockGlow", unlock, 0, 0, 0);
		unlockScreen.container = GTween("FinishUnlockContainer", unlockScreen.glow.gameObject, 0, 0, -0.2f);
		GameObject box = unlockScreen.container.gameObject;
		unlockScreen.labelStars = GText("FinishUnlockStars", box, 0, 60, -0.1f, "");
		unlockScreen.labelCurrentStars = GText("FinishUnlockCurrentStars", box, 0, 0, -0.1f, "");
		unlockScreen.amountFrom = GText("FinishUnlockFrom", box, -60, -60, -0.1f, "");
		unlockScreen.amountTo = GText("FinishUnlockTo", box, 60, -60, -0.1f, "");
		unlockScreen.btnClose = GButton("FinishUnlockBtnClose", box, 0, -150, -0.1f, 200, 70).AddComponent<Button>();

		// Laid out like the unlock popup: the same 3000 up and the same glow-and-container
		// nesting.
		GameObject fresh = GNode("FinishNewStages", screen, 0, 3000, -1);
		FinishNewStages newStages = fresh.AddComponent<FinishNewStages>();
		newStages.glow = GTween("FinishNewStagesGlow", fresh, 0, 0, 0);
		newStages.container = GTween("FinishNewStagesContainer", newStages.glow.gameObject, 0, 0, -0.2f);
		newStages.labelStars = GText("FinishNewStagesStars", newStages.container.gameObject, 0, 40, -0.1f, "");
		newStages.btnOk = GButton("FinishNewStagesBtnOk", newStages.container.gameObject, 0, -150, -0.1f, 200, 70).AddComponent<Button>();

		// Unlike the other two popups, this one waits 3000 to the right rather than above.
		GameObject soon = GNode("FinishComingSoon", screen, 3000, 0, -1);
		FinishComingSoon comingSoon = soon.AddComponent<FinishComingSoon>();
		comingSoon.glow = GTween("FinishComingSoonGlow", soon, 0, 0, 0);
		comingSoon.container = GTween("FinishComingSoonContainer", comingSoon.glow.gameObject, 0, 0, -0.2f);
		comingSoon.btnOk = GButton("FinishComingSoonBtnOk", comingSoon.container.gameObject, 0, -150, -0.1f, 200, 70).AddComponent<Button>();

		// Hidden until shown, so their buttons take no taps.
		foreach (TweenableGameObject glow in new[] { unlockScreen.glow, newStages.glow, comingSoon.glow }) glow.gameObject.SetActiveRecursively(false);
		// The screen's own component is added last, after all three popups are hidden.
		screen.AddComponent<StageFinishScreen>();
		return screen;
	}

	// ---------------------------------------------------------------- track pieces (placed at the ground top)

	static GameObject BuildGround(string name, float length)
	{
		GameObject module = GNode(name, null, 0, 0, 0);
		// The trigger has centre (length / 2, -0.5) and size length by 1. For a 20 piece it covers
		// x 0 to 20 and y -1 to 0, just under the top.
		GBox(module, length / 2, -0.5f, length, 1).isTrigger = true;
		GameObject ground = GSprite(name + "Ground", module, 0, 0, 0);
		// The solid box is 5 tall and 10 deep. For length 20 it covers x 0 to 20 and y -5 to 0, so
		// its top is the placed height.
		GBox(ground, length / 2, -2.5f, length, 5, 10);
		// Only the solid sprite goes on layer 15; the module's trigger keeps the default layer.
		ground.layer = 15;
		Module m = module.AddComponent<Module>();
		m.moduleStart = GNode("ModuleStart", module, 0, 0, 0);
		// The start node sits at x 0 and the finish node at the far end, x = length.
		m.moduleFinish = GNode("ModuleFinish", module, length, 0, 0);
		return module;
	}

	/// A rail 20 long whose top is the placed height; the skater drops onto it and grinds to its end.
	static GameObject BuildRail()
	{
		GameObject module = GNode("Rail", null, 0, 0, 0);
		// The trigger and the solid bar use the same box, centre (10, -0.25) and 20 by 0.5,
		// covering y -0.5 to 0; the solid one is 4 deep.
		GBox(module, 10, -0.25f, 20, 0.5f).isTrigger = true;
		GameObject bar = GSprite("RailBar", module, 0, 0, 0);
		GBox(bar, 10, -0.25f, 20, 0.5f, 4);
		bar.layer = 15;
		bar.AddComponent<Grind>();
		module.AddComponent<Module>();
		return module;
	}

	/// The last piece of a stage, 20 long: its pad throws the skater straight up (the pipe's wall),
	/// the tall trigger above starts super-trick time, and the flat brings it to rest after the finish
	/// point, which the track places 5 in.
	static GameObject BuildQuarter()
	{
		// Each child below is built at the root, then given the quarter as parent, then given its
		// local pose, so the values are measured from the quarter's origin.
		GameObject quarter = BuildGround("Quarter", 20);
		GameObject pad = BuildImpulse("QuarterWall", 4);
		pad.transform.parent = quarter.transform;
		pad.transform.localPosition = new Vector3(4, 0, 0);
		// Turning 90° about z maps the pad's local x to world up and its local y to world -x. Its
		// 1 by 1 box at (0, 0.5) therefore ends up centred at (3.5, 0) in the quarter, covering x
		// 3 to 4 and y -0.5 to 0.5.
		pad.transform.localEulerAngles = new Vector3(0, 0, 90);
		// Box centre (0, 25) and size 1 by 50: placed at x 4.5, it covers x 4 to 5 and y 0 to 50.
		GameObject pipe = GTrigger<Quarter>("QuarterPipe", 0, 25, 1, 50);
		pipe.transform.parent = quarter.transform;
		pipe.transform.localPosition = new Vector3(4.5f, 0, 0);
		// Box centre (0, 0.5) and size 2 by 1: placed at x 4.5, it covers x 3.5 to 5.5 and y 0 to
		// 1, partly overlapping the pad.
		GameObject flat = GTrigger<QuarterFlat>("QuarterFlat", 0, 0.5f, 2, 1);
		flat.transform.parent = quarter.transform;
		flat.transform.localPosition = new Vector3(4.5f, 0, 0);
		return quarter;
	}

	/// A pad whose Impulse components (one push each) send the skater along the pad's right.
	static GameObject BuildImpulse(string name, int pushes)
	{
		GameObject pad = GNode(name, null, 0, 0, 0);
		// The trigger has centre (0, 0.5) and size 1 by 1, covering x -0.5 to 0.5 and y 0 to 1, on
		// top of the placed point.
		GBox(pad, 0, 0.5f, 1, 1).isTrigger = true;
		// One emitter per pad, added before the loop, so every Impulse's GetComponent finds that
		// same emitter.
		pad.AddComponent<ParticleEmitter>();
		GameObject img = GSprite(name + "Img", pad, 0, 0, 0);
		// Zero pushes gives a pad with no Impulse at all. QuarterWall's 4 gives four components
		// that share the image, the transform and the emitter.
		for (int i = 0; i < pushes; i++)
		{
			Impulse impulse = pad.AddComponent<Impulse>();
			impulse.impulseImg = img;
			impulse.transformCache = pad.transform;
			impulse.emitter = pad.GetComponent<ParticleEmitter>();
		}
		return pad;
	}

	static GameObject BuildCoin(GameObject parent, float x)
	{
		// The position is relative to the parent when there is one: row coins sit at their row's
		// x, 0.5 up, and a lone coin sits at (0, 0.5) in the world.
		GameObject coin = GNode("Coin", parent, x, 0.5f, 0);
		// The radius of 0.5 around y 0.5 reaches from the ground top at y 0 up to y 1.
		GSphere(coin, 0.5f);
		Coin c = coin.AddComponent<Coin>();
		c.image = GSprite("CoinImg", coin, 0, 0, 0);
		c.emitter = coin.AddComponent<ParticleEmitter>();
		c.trail = coin.AddComponent<TrailRenderer>();
		return coin;
	}

	/// Bunny and coyote stand on the ground, crow and eagle fly at the skater's height.
	static GameObject BuildAnimal<T>(string name, string idle) where T : MonoBehaviour
	{
		// The animal is its own sprite, so the Movie, the collider and the script share one
		// object.
		GameObject animal = GSprite(name, null, 0, 0, 0);
		// The trigger has centre (0, 0.5) and size 1 by 1, so it stands on the animal's origin.
		GBox(animal, 0, 0.5f, 1, 1).isTrigger = true;
		GMovie(animal, 4, idle + "* Hit");
		animal.AddComponent<TweenableGameObject>();
		animal.AddComponent<T>();
		return animal;
	}

	// ---------------------------------------------------------------- builders

	static GameObject GNode(string name, GameObject parent, float x, float y, float z)
	{
		GameObject o = new GameObject(name);
		// The parent is set first, so the position that follows is local to it; with no parent it
		// is a world position.
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static GameObject GSprite(string name, GameObject parent, float x, float y, float z)
	{
		GameObject o = GNode(name, parent, x, y, z);
		// Nothing else is set on the renderer, so its material and texture stay at their defaults.
		o.AddComponent<MeshRenderer>();
		return o;
	}

	static TweenableGameObject GTween(string name, GameObject parent, float x, float y, float z)
	{
		// This returns the component, not the object, so callers take .gameObject to hang children
		// on it.
		return GSprite(name, parent, x, y, z).AddComponent<TweenableGameObject>();
	}

	/// A tappable sprite: a layer-9 box of the given size, nearer the UI camera than what lies behind.
	static GameObject GButton(string name, GameObject parent, float x, float y, float z, float w, float h)
	{
		GameObject o = GSprite(name, parent, x, y, z);
		// The box is centred on the sprite, solid rather than a trigger, and 1 deep.
		GBox(o, 0, 0, w, h);
		o.layer = 9;
		return o;
	}

	static TextMesh GText(string name, GameObject parent, float x, float y, float z, string text)
	{
		// The TextMesh shares its object with the MeshRenderer that GSprite adds.
		TextMesh t = GSprite(name, parent, x, y, z).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	static BoxCollider GBox(GameObject o, float x, float y, float w, float h, float d = 1)
	{
		BoxCollider box = o.AddComponent<BoxCollider>();
		// The centre's z is always 0, so every box is centred on its object's plane and spreads
		// d/2 each way in depth.
		box.center = new Vector3(x, y, 0);
		box.size = new Vector3(w, h, d);
		return box;
	}

	static SphereCollider GSphere(GameObject o, float radius)
	{
		SphereCollider sphere = o.AddComponent<SphereCollider>();
		sphere.radius = radius;
		return sphere;
	}

	static GameObject GTrigger<T>(string name, float x, float y, float w, float h) where T : MonoBehaviour
	{
		GameObject o = GNode(name, null, 0, 0, 0);
		// The trigger is always made at the root at (0, 0, 0) and is 4 deep; callers that need it
		// elsewhere reparent it and move it.
		GBox(o, x, y, w, h, 4).isTrigger = true;
		o.AddComponent<T>();
		return o;
	}

	static Camera GCamera(GameObject o, float size)
	{
		Camera camera = o.AddComponent<Camera>();
		// Only the size is set; the Camera keeps its other defaults.
		camera.orthographicSize = size;
		return camera;
	}

	/// A Movie with one scene per id, `frames` frames each: an id ending in * loops, the others play once
	/// (and report their end). The first id is the scene it wakes in.
	static Movie GMovie(GameObject o, int frames, string ids)
	{
		List<MovieScene> scenes = new List<MovieScene>();
		// The ids are split on single spaces, so two spaces in a row would make a scene with an
		// empty id. For example, "Idle* Hit" with 4 frames gives Idle, looping over frames 0 to 3,
		// then Hit, playing once over frames 0 to 3.
		foreach (string id in ids.Split(' '))
			scenes.Add(new MovieScene { id = id.TrimEnd('*'), frameEnd = frames - 1, totalFrames = frames, mode = id.EndsWith("*") ? MovieMode.LOOP : MovieMode.NORMAL });
		Movie movie = o.AddComponent<Movie>();
		movie.scenes = scenes.ToArray();
		return movie;
	}

	/// A digit: a ten-frame Movie (ScoreChar) on a sprite.
	static void GDigit(string name, GameObject parent, float x, float y)
	{
		GameObject o = GSprite(name, parent, x, y, 0);
		// Every digit runs one looping ten-frame scene, Digits.
		GMovie(o, 10, "Digits*");
		o.AddComponent<ScoreChar>();
	}

	/// A five-digit Score with its ScoreChar0..4 children.
	static GameObject GScore(string name, GameObject parent, float x, float y, float z)
	{
		GameObject o = GNode(name, parent, x, y, z);
		// The digits go rightward from the node, at x 0, 30, 60, 90 and 120.
		for (int i = 0; i < 5; i++) GDigit("ScoreChar" + i, o, i * 30, 0);
		// chars starts as an empty array rather than holding the five digits made above.
		o.AddComponent<Score>().chars = new ScoreChar[0];
		return o;
	}
}
