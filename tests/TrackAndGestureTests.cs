// Rule tests: track data and a crow, the $1 recognizer, swipes and combos, tweens, the switch sign
// and the small helpers (StateMachine, NotificationCenter, Timeout, PoolObject), run on the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackAndGestureTests
{
	/// <summary>
	/// The name matters in later tests: NotificationCenter keys receivers by name, and GOTools.Show
	/// finds an object by name.
	/// </summary>
	static Recorder NewRecorder(string name)
	{
		return new GameObject(name).AddComponent<Recorder>();
	}

	// ---- track data

	[Fact]
	public void TrackData_DecodesAShippedLevel_AndEncodeDecodeRoundTrips()
	{
		RulesTests.Fresh();
		TrackData data = new TrackData();
		// Appending string.Empty turns whatever Resources.Load returns into a string for
		// DecodeJSON.
		data.DecodeJSON(Resources.Load("Tracks/World1/level-00") + string.Empty);
		Assert.Equal(new[] { "level-00", "day", "160" }, new[] { data.info.name, data.info.scenario, data.info.targetScore.ToString() });
		// The name is changed after the check, so the round trip has to carry an apostrophe
		// through EncodeJSON and back.
		data.info.name = "Bob's level";
		Assert.Equal(9, data.objects.length);
		TrackObject first = (TrackObject)data.objects[0];
		Assert.Equal(("StartPoint", 2f, 10.4f, 0f), (first.id, first.posX, first.posY, first.rotation));

		((TrackObject)data.objects[1]).rotation = -12.5f;
		TrackData copy = new TrackData();
		copy.DecodeJSON(data.EncodeJSON());
		// The lambda flattens the info fields and every object's id, position and rotation into
		// one string, so a single Equal compares the whole track.
		Func<TrackData, string> text = d => d.info.name + d.info.scenario + d.info.targetScore + string.Concat(Enumerable.Range(0, d.objects.length)
			.Select(i => (TrackObject)d.objects[i]).Select(o => "|" + o.id + " " + o.posX + " " + o.posY + " " + o.rotation));
		Assert.Equal(text(data), text(copy));

		// This input has single-quoted JSON, an empty name, a zero score and no objects; the
		// asserts show that decoding then uses 900 and a name starting with "noname-".
		copy.DecodeJSON("{'name':'','targetScore':'0','objects':[]}");
		Assert.Equal(900, copy.info.targetScore);
		Assert.StartsWith("noname-", copy.info.name);
	}

	[Fact]
	public void TrackData_ParseKeepsNamesAndPlaces_MountTrackBuildsThemUnderTheTrack()
	{
		RulesTests.Fresh();
		GameObject coin = new GameObject("Coin");
		coin.transform.localPosition = new Vector3(4, 5, 6);
		GameObject tree = new GameObject("Tree");
		tree.transform.localPosition = new Vector3(-3, 2, 0);
		tree.transform.localEulerAngles = new Vector3(0, 0, 30);
		TrackData data = new TrackData();
		// The expected text shows Parse keeps local x and y but drops z (the coin's 6), and takes
		// rotation from the z Euler angle. The angle is rounded because reading it back can carry
		// float error.
		data.Parse(new[] { coin, tree });
		Assert.Equal("Coin 4 5 0|Tree -3 2 30", string.Join("|", Enumerable.Range(0, data.objects.length)
			.Select(i => (TrackObject)data.objects[i]).Select(o => o.id + " " + o.posX + " " + o.posY + " " + Mathf.Round(o.rotation))));

		Scenes.RegisterAll();
		data.DecodeJSON(Resources.Load("Tracks/World1/level-00") + string.Empty);
		GameObject track = new GameObject("Track");
		// The track sits at x 1000 so local and world positions differ. FinishPoint ends at world
		// x 1105, which means local x 105.
		track.transform.position = new Vector3(1000, 0, 0);
		data.MountTrack(track);
		// Only direct children of the track are kept, in scene order. The expected list matches
		// the level's object order.
		List<Transform> pieces = Engine.SceneObjects.Select(o => o.transform).Where(t => t.parent == track.transform).ToList();
		Assert.Equal("StartPoint FlatLong Flat CoinRow CoinRow CoinRow Tree Tree FinishPoint", string.Join(" ", pieces.Select(t => t.name)));
		Assert.Equal(new Vector3(2, 10.4f, 0), pieces[0].localPosition);
		Assert.Equal(new Vector3(1105, 10, 0), GameObject.Find("FinishPoint").transform.position);
		// A tree's z comes from the Decoration/Tree prefab and not from the track data, which
		// stores only x, y and rotation.
		Assert.Equal(((GameObject)Resources.Load("Decoration/Tree")).transform.localPosition.z, pieces[6].localPosition.z);
	}

	[Fact]
	public void Crow_AlreadyOnScreenAtItsFirstReset_FliesItsBand()
	{
		RulesTests.Fresh();
		Scenes.RegisterAll();
		Crow crow = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("NPC/Crow"))).GetComponent<Crow>();
		Program.Wait(0.1f); // with no main camera, the crow is on screen from its mount, before the track's Reset
		// Reset is called while the crow is already on screen; half a second later its x must have
		// changed.
		crow.Reset();
		float x = crow.transform.position.x;
		Program.Wait(0.5f);
		Assert.NotEqual(x, crow.transform.position.x);
	}

	// ---- the $1 recognizer, swipes and combos

	// Screen points (y up) turned as DollarHandler records them (y down).
	static Result Recognize(IEnumerable<Vector2> screen)
	{
		UnityScript.Lang.Array points = new UnityScript.Lang.Array();
		// Negating y turns y-up screen points into the y-down form described above.
		foreach (Vector2 p in screen) points.Push(new Point(p.x, -p.y));
		return new DollarRecognizer().Recognize(points, false);
	}

	static IEnumerable<Vector2> Strokes(params float[] xy)
	{
		// The input is read as x,y corner pairs. Each segment yields 10 evenly spaced points
		// starting at its first corner, and the last corner is added once at the end. Three
		// corners give 2 × 10 + 1 = 21 points.
		for (int i = 0; i + 3 < xy.Length; i += 2)
			for (int k = 0; k < 10; k++)
				yield return Vector3.Lerp(new Vector3(xy[i], xy[i + 1], 0), new Vector3(xy[i + 2], xy[i + 3], 0), k / 10f);
		yield return new Vector2(xy[xy.Length - 2], xy[xy.Length - 1]);
	}

	[Fact]
	public void Recognizer_NamesADrawnCheckCircleAndV()
	{
		// In y-up coordinates the check drops a short way right and down, then rises further up
		// and right. The v falls and rises by equal amounts.
		Assert.Equal("check", Recognize(Strokes(300, 330, 340, 280, 440, 420)).Name);
		Assert.Equal("v", Recognize(Strokes(300, 420, 350, 290, 400, 420)).Name);
		// counter-clockwise from the top, slightly wider than high
		Assert.Equal("circle", Recognize(Enumerable.Range(0, 40).Select(i => i * Mathf.PI / 20 + Mathf.PI / 2)
			.Select(a => new Vector2(480 + 110 * Mathf.Cos(a), 320 + 90 * Mathf.Sin(a)))).Name);
	}

	[Fact]
	public void GestureHandler_SwipeAngleMatchesItsDirection()
	{
		RulesTests.Fresh();
		GestureHandler.Init();
		// The drag goes from y 200 to y 500, which is upward in y-up screen space.
		Program.Drag(new List<Vector3> { new Vector3(480, 200, 0), new Vector3(480, 500, 0) }, 0.1f);
		Assert.True(GestureHandler.CompareAngle(0, 90)); // up folds 360 to 0
		Assert.False(GestureHandler.CompareAngle(180, 90));
		// This 400-pixel drag to the right also has to leave sweepDistance above 60.
		Program.Drag(new List<Vector3> { new Vector3(300, 320, 0), new Vector3(700, 320, 0) }, 0.1f);
		Assert.True(GestureHandler.CompareAngle(90, 90)); // right
		Assert.False(GestureHandler.CompareAngle(270, 90));
		Assert.True(GestureHandler.sweepDistance > 60);
	}

	/// <summary>
	/// The cases show the three-trick awards judge only a combo of exactly three. The six-trick
	/// case ends in FLIP SWITCH SPIN and still earns no combo_tricks; combo_6 and combo_10 come at
	/// six and eight tricks.
	/// </summary>
	[Theory]
	[InlineData("SPIN FLIP SWITCH", "combo_tricks")]
	[InlineData("FLIP SWITCH SPIN", "combo_tricks")]
	[InlineData("FLIP FLIP FLIP", "combo_one_trick")]
	[InlineData("SPIN FLIP SPIN", "")]
	[InlineData("FLIP SPIN SPIN", "")]
	[InlineData("FLIP FLIP SWITCH FLIP SWITCH SPIN", "combo_6")]
	[InlineData("FLIP FLIP SWITCH FLIP SWITCH SPIN SPIN FLIP", "combo_6 combo_10")]
	public void SkaterActions_CombosOfThreeSixAndEightTricks(string tricks, string expected)
	{
		RulesTests.Fresh();
		StatsManager.LoadAchievements();
		GameObject skater = new GameObject("SkaterActions");
		skater.active = false; // no Awake: it looks for the Game scene's skater
		SkaterActions actions = skater.AddComponent<SkaterActions>();
		// The combo is cleared explicitly because Awake never runs on the inactive object.
		actions.ClearCombo();
		foreach (string trick in tricks.Split(' ')) actions.AddTrickToCombo((Trick)Enum.Parse(typeof(Trick), trick));
		string[] ids = { "combo_tricks", "combo_one_trick", "combo_6", "combo_10" };
		// Only ids marked done are joined, so an empty expected string means no award.
		Assert.Equal(expected, string.Join(" ", ids.Where(id => StatsManager.achievements.Get(id).IsDone())));
	}

	// ---- tweens

	[Fact]
	public void Tween_MoveXReachesItsEndOverTime_ThenCallsOnComplete()
	{
		RulesTests.Fresh();
		Recorder receiver = NewRecorder("moved");
		// The transform moves from x 0 to 10 over one second on a linear curve. When it finishes
		// it sends OnDone, which the Recorder logs as "done".
		Tweener.MoveX(receiver.transform, 10, 1, Curve.LINEAR).SetCallback(receiver.gameObject, null, null, "OnDone").Start();
		FloatTween value = new FloatTween(0, 4, 1, Curve.SINE_INOUT);
		value.Start();
		Program.Wait(0.5f);
		// FloatTween advances only when Update is called, while the transform tween moves during
		// the wait by itself. At half time, linear gives 5 and SINE_INOUT gives 2 of 4; the ranges
		// allow for frame-step slack.
		value.Update();
		Assert.InRange(receiver.transform.localPosition.x, 4.5f, 5.5f);
		Assert.InRange(value.current, 1.8f, 2.2f);
		Assert.Empty(receiver.got);
		Program.Wait(0.6f);
		value.Update();
		// At 1.1 s, past the 1 s duration, both values land exactly on their ends, and the
		// callback has fired once.
		Assert.Equal(10, receiver.transform.localPosition.x);
		Assert.Equal(4, value.current);
		Assert.Equal(new[] { "done" }, receiver.got);
	}

	[Fact]
	public void Tween_RealTimeRunsWhileTimeScaleIsZero_FinishJumpsToTheEnd()
	{
		RulesTests.Fresh();
		Time.timeScale = 0;
		Recorder real = NewRecorder("real"), scaled = NewRecorder("scaled");
		// With timeScale at 0, scaled time is frozen; Start(true) makes this tween run on real
		// time.
		Tweener.MoveY(real.transform, 8, 0.5f, Curve.EXPO_OUT).SetCallback(real.gameObject, null, null, "OnDone").Start(true);
		Tween paused = Tweener.ScaleTo(scaled.transform, new Vector3(3, 3, 3), 0.5f, Curve.LINEAR).SetCallback(scaled.gameObject, null, null, "OnDone");
		paused.Start();
		// a sound that never played has no source: its fade does nothing
		Tweener.VolumeTo((AudioSource)null, 0, 0.5f, Curve.LINEAR).Start();
		Program.Wait(1);
		Assert.Equal(8, real.transform.localPosition.y);
		Assert.Equal(new[] { "done" }, real.got);
		// The scaled tween has not moved at all.
		Assert.Equal(Vector3.one, scaled.transform.localScale);
		// Finish jumps to the end value and fires the callback without any time passing.
		paused.Finish();
		Assert.Equal(new Vector3(3, 3, 3), scaled.transform.localScale);
		Assert.Equal(new[] { "done" }, scaled.got);
	}

	[Fact]
	public void Tween_EveryCurveStartsAt0AndEndsAt1()
	{
		foreach (Curve curve in Enum.GetValues(typeof(Curve)))
		{
			// Tolerances are 1e-4, and every enum value is checked, so any curve added to Curve
			// must also start at 0 and end at 1.
			Assert.True(Mathf.Abs(Tween.Ease(curve, 0)) < 1e-4f, curve + " at 0");
			Assert.True(Mathf.Abs(Tween.Ease(curve, 1) - 1) < 1e-4f, curve + " at 1");
		}
	}

	// ---- helpers other scripts call

	[Fact]
	public void StateMachine_FollowsFromLists_ForceSetAndToBase_TellsTheReceiver()
	{
		RulesTests.Fresh();
		Recorder receiver = NewRecorder("machine");
		// @base escapes the keyword. The receiver gets onUpdate with each new state.
		StateMachine machine = new StateMachine { @base = "idle", receiver = receiver.gameObject, onUpdate = "OnState" };
		// Add lists the states a state may be entered from. Idle lists none, so it is reached by
		// the first Set or by ToBase.
		machine.Add("idle", new string[0]);
		machine.Add("run", new[] { "idle" });
		machine.Add("jump", new[] { "run" });
		machine.Set("idle");
		machine.Set("jump"); // not from idle
		machine.Set("run");
		machine.Set("jump");
		Assert.Equal(("jump", "run"), (machine.current, machine.previous));
		machine.ToBase("run"); // not the current state
		// Only the current state can fall back to base, so this moves jump to idle; ForceSet then
		// enters jump from idle anyway.
		machine.ToBase("jump");
		machine.ForceSet("jump");
		// The jump from idle is missing from this list, because that Set was refused.
		Assert.Equal(new[] { "idle", "run", "jump", "idle", "jump" }, receiver.got);
	}

	[Fact]
	public void NotificationCenter_NotifiesReceiversByName()
	{
		RulesTests.Fresh();
		// A fresh id per run means GetCenter can only return this center.
		string id = "test-" + Guid.NewGuid();
		NotificationCenter center = new NotificationCenter(id);
		Recorder first = NewRecorder("a"), other = NewRecorder("b"), second = NewRecorder("a");
		center.AddReceiver(first.gameObject);
		center.AddReceiver(other.gameObject);
		center.AddReceiver(second.gameObject); // same name: replaces the first
		Assert.Same(center, NotificationCenter.GetCenter(id));
		center.Notify("OnNote", 5);
		// Receivers are removed by name.
		center.RemoveReceiver("b");
		center.Notify("OnNote", 6);
		// The first "a" never hears anything, because it was replaced before any notification.
		Assert.Empty(first.got);
		Assert.Equal(new[] { "b:5" }, other.got);
		Assert.Equal(new[] { "a:5", "a:6" }, second.got);
	}

	[Fact]
	public void Timeout_CallsBackAfterItsTime_ClearCancels()
	{
		RulesTests.Fresh();
		Recorder kept = NewRecorder("kept"), cleared = NewRecorder("cleared");
		Timeout.Set(kept, "OnTime", 1);
		// Set returns a handle, and Clear uses it to cancel that one callback.
		Timeout.Clear(Timeout.Set(cleared, "OnTime", 1));
		// A wait of 0.9 s and then 0.2 s puts the checks on both sides of the 1 s timeout.
		Program.Wait(0.9f);
		Assert.Empty(kept.got);
		Program.Wait(0.2f);
		Assert.Equal(new[] { "time" }, kept.got);
		Assert.Empty(cleared.got);
	}

	[Fact]
	public void SwitchSign_ShownAgainWhileItHides_StaysUp()
	{
		RulesTests.Fresh();
		SwitchSign sign = new GameObject("SwitchSign").AddComponent<SwitchSign>();
		// The short wait gives the sign a frame to start before it is used.
		Program.Wait(0.1f);
		sign.Show();
		sign.Hide();
		Program.Wait(0.1f);
		// Show comes again while the hide begun above is still running, and it must win over that
		// pending hide.
		sign.Show();
		Program.Wait(0.5f);
		Assert.True(sign.shown && sign.gameObject.active);
	}

	[Fact]
	public void PoolObject_ActivateShowsAndResets_DeactivateHides_ShowByNameFindsItHidden()
	{
		RulesTests.Fresh();
		Recorder pooled = NewRecorder("pooled");
		GameObject child = new GameObject("sprite");
		child.AddComponent<MeshRenderer>();
		child.transform.parent = pooled.transform;
		// Wrapping the object hides it and disables its children's renderers.
		PoolObject pool = new PoolObject(pooled.gameObject);
		Assert.False(pooled.gameObject.active || child.renderer.enabled || pool.@using);
		// Activate shows the object and its children, turns renderers back on and sends Reset,
		// which the Recorder logs.
		pool.Activate();
		Assert.True(pooled.gameObject.active && child.active && child.renderer.enabled && pool.@using);
		Assert.Equal(new[] { "Reset" }, pooled.got);
		pool.Deactivate();
		Assert.False(pooled.gameObject.active || child.active || pool.@using);
		// GOTools.Show finds the hidden object by name and shows it again with its child renderer
		// enabled.
		Assert.Same(pooled.gameObject, GOTools.Show("pooled"));
		Assert.True(child.active && child.renderer.enabled);
	}
}
