/*
 * Central game controller: static references to the skater, UI, stage, camera and track, plus the
 * run lifecycle. Start picks the selected stage or a test stage, Init locates the scene objects,
 * and RunGame builds the track and starts the stage. The Notify methods set the static state and
 * broadcast messages down this object's hierarchy. Because the track is parented under this
 * object, track pieces receive those broadcasts and the Reset message. Pause, resume, exit, sound
 * themes, app-focus handling and finish achievements also read and change the same static fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("DreamlandGame/Game")]
[System.Serializable]
public class Game : MonoBehaviour 
{ 
    public static Game instance;
    public static Skater skater;
    public static GameUI ui;
    public static Stage stage;
    public static MainCamera mainCamera;
    public static GameState state = GameState.SLEEPING;
    public static bool runningWithEditor;
    public static bool initialized;
    public static bool paused;
    public static GameObject track;
    public static int numLosts;
    private static float lastTimeScale;
    private static int currentTheme;
    private static bool adMobShown;

    public virtual void Start()
    {
        useGUILayout = false;
        Dreamland.Init();
        // Physics steps every 0.005 s, that is 200 steps per second; Coin movement is tuned per
        // step to this value.
        Time.fixedDeltaTime = 0.005f;
        instance = this;

        // A stage set by StartGameWithStage before the scene loaded takes precedence; otherwise a
        // fixed test track is used.
        if (stage != null)
        {
            StartCoroutine(Init());
        }
        else 
        {
            CreateTestStage("Tracks/Test/testfinish");
        }

        // Scenery effects are hidden on the listed device identifiers.
        if (Settings.device == "iPhone2,1" || Settings.device == "iPhone1,2" || Settings.device == "iPod3,1")
        {
            GOTools.Hide(GameObject.Find("CloudsMoving"));
            GOTools.Hide(GameObject.Find("Wind"));
        }
    }

    public virtual IEnumerator Init()
    {
         // Find skater and camera
        skater     = GOTools.Get("Skater")     as Skater;
        mainCamera = GOTools.Get("MainCamera") as MainCamera;
        
        ui = GOTools.Get("GameUI") as GameUI;
        // Parenting the UI under this object lets Notify broadcasts reach it.
        ui.transform.parent = gameObject.transform;

        // Init handlers
        InputHandler  .Init();        
        GestureHandler.Init();
        DollarHandler .Init();

        // Play Main Theme
        PlayRandomTheme();

        // Start game
        StartCoroutine(RunGame());
        yield break;
    }

    public virtual IEnumerator LoadRemoteTrack()
    {
        // Two-digit, 1-based index: selectedStage 4 gives "5" then "05", and 11 gives "12".
        string trackIndex = ((Dreamland.selectedStage+1)+"");
        if (trackIndex.Length < 2) trackIndex = "0"+trackIndex;
        string url = "http://levels.example/~devuser/levels/pack1_level"+trackIndex+".txt";

        WWW www = new WWW (url);
        yield return www;
        // The response is used only if it contains no '<' character.
        if (www.text.IndexOf("<") == -1) stage.SetData(www.text);
    }

    public static void StartGameWithStage(Stage selectedStage)
    {
        stage = selectedStage;
        if (instance == null) Dreamland.LoadScene("Game");
        else instance.StartCoroutine(instance.RunGame());

        // An ad is offered after every second stage: indices 1, 3, 5 and so on, when the plugin is
        // not locked.
        if ((Dreamland.selectedStage+1) % 2 == 0 && !AdMobPlugin.locked) Dreamland.ShowAdMob();
    }

    public virtual IEnumerator RunGame()
    {
        yield return Dreamland.loader.StartCoroutine(Dreamland.loader.LoadAdSheets());

        // With timeScale at 0, the scaled WaitForSeconds below does not complete until something
        // restores the time scale.
        if (Dreamland.adMobShown) Time.timeScale = 0f;

        // Wait fot textures to load...
        yield return new WaitForSeconds(0.1f);

        Dreamland.UnlockInteraction();

        // Start loop
        initialized = true;
        // Run state starts fresh: normal speed and a zero loss count for this stage.
        ChangeTimeScale(1);
        numLosts = 0;

        CreateTrack();

        // Wait fot textures to load...
        yield return new WaitForSeconds(0.1f);

        // Prepare, then start: each state change broadcasts its notification and a Reset across
        // the track, with short waits between steps.
        NotifyStagePrepare();

        LevelIntro.HideInstance();

        // Wait fot textures to load...
        yield return new WaitForSeconds(0.1f);

        NotifyStageStart();

        // Only stages below the tutorial count show the tutorial panel.
        if (Dreamland.selectedStage < Settings.numStagesWithTutorial)
        {
            // Wait fot textures to load...
            yield return new WaitForSeconds(0.1f);

            TutorialPanel.ShowInstance();
            Tracker.LogEvent("levelIntro", true, "levelId:"+Dreamland.selectedStage);
        }
    }

    public virtual void OnAdMobDismiss()
    {
        if (adMobShown) Tracker.EndTimedEvent("levelAd", "levelId:"+Dreamland.selectedStage);
        adMobShown = false;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Clears the static references so a later scene load starts without stale objects; nothing in
    /// the shown code calls it.
    /// </summary>
    public virtual void Destroy()
    {
        instance   = null;
        state       = GameState.SLEEPING;
        skater      = null;
        ui         = null;
        stage       = null;
        mainCamera  = null;
        track       = null;
    }

    public virtual void CreateTrack()
    {
        if (stage == null) return;

        // Clean up old track...
        if (track != null) Destroy(track);
        track = new GameObject();
        track.name = "Track";
        // Parenting under this object puts the track inside Notify's broadcast range.
        track.transform.parent = gameObject.transform;

        // Generate new track...
        stage.trackData.MountTrack(track);

        // Unload assets
        Resources.UnloadUnusedAssets();
    }

    public virtual void CreateTestStage(string path)
    {
        // Stage id 0 for that one path, otherwise 99.
        stage = new Stage(path == "Tracks/World1/level-00" ? 0 : 99);
        // String concatenation turns the loaded resource into the text passed to SetData.
        stage.SetData(Resources.Load(path) + "");
        StartCoroutine(Init());
    }

    #region Game Commands

    public static void PauseGame()
    {
        // A second pause would overwrite lastTimeScale with 0, so repeats are ignored.
        if (paused) return;

        paused = true;
        // The previous scale is stored so that ResumeGame brings back slow motion as well as
        // normal speed.
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        Notify(Notification.GAME_PAUSE);
    }

    public static void ResumeGame()
    {
        if (!paused) return;

        paused = false;
        Time.timeScale = lastTimeScale;

        Notify(Notification.GAME_RESUME);
    }

    public static void RestartGame()
    {
        // The game is resumed first so the restarted run is not frozen at time scale 0.
        ResumeGame();

        // A run abandoned while running is recorded as incomplete before the new start.
        if (state == GameState.RUNNING) Dreamland.session.StageIncomplete();
        NotifyStageStart();

        skater.stats.disableControls = false;
    }

    /// <summary>
    /// Time scale is forced to 1 after resuming, so any slow motion that was active does not carry
    /// into the menus.
    /// </summary>
    public static void ExitGame()
    {
        Notify(Notification.GAME_EXIT);

        ResumeGame();
        ChangeTimeScale(1.0f);
 
        if (state == GameState.RUNNING) Dreamland.session.StageIncomplete();

        state = GameState.SLEEPING;

        // Stop main theme
        StopCurrentTheme();
    }

    public static void Notify(string message)
    {
        // The message goes to this object and all its children, including the UI and the track;
        // targets without a handler are skipped.
        instance.gameObject.BroadcastMessage(message, "", SendMessageOptions.DontRequireReceiver);
    }

    public static void NotifyStagePrepare()
    {
        // Repeated prepare calls are ignored while already preparing.
        if (state == GameState.PREPARE)
        {
            return;
        }

        state = GameState.PREPARE;

        // Notify...
        Notify(Notification.STAGE_PREPARE);

        // Elements Reset
        track.BroadcastMessage("Reset", null, SendMessageOptions.DontRequireReceiver);

        ui.HideSwitch();
    }

    public static void NotifyStageStart()
    {
        // Unlike prepare, start has no repeat guard, so restarts reset the track every time.
        state = GameState.RUNNING;

        // Notify...
        Notify(Notification.STAGE_START);

        // Elements Reset
        track.BroadcastMessage("Reset", null, SendMessageOptions.DontRequireReceiver);

        // Stage reset...
        stage.Reset();

        Dreamland.session.StageStart(Dreamland.GetStageIdentifier());
    }

    public static void NotifyStageFinish()
    {
        // The finish is processed once per run; later triggers are ignored.
        if (state == GameState.FINISHED) return;
        state = GameState.FINISHED;

        stage.Finish();
        StatsManager.ComputeScores();

        StatsManager.SaveAchievements();

        Dreamland.session.StageWin(stage.GetPerformance());
        Dreamland.UpdatePurchasesByPlay();      

        Notify(Notification.STAGE_FINISH);
        ChangeTimeScale(1.0f);

        // A performance below 3 extends the streak without an awesome result; 3 or more resets it.
        if (stage.GetPerformance() < 3) Dreamland.session.numFinishesWithoutAwesome++;
        else Dreamland.session.numFinishesWithoutAwesome = 0;

        // Equality means each offer appears once, when the streak count reaches exactly 4 (or 3
        // for the super trick).
        if (Dreamland.session.numFinishesWithoutAwesome == 4 && !PurchaseSettings.doubleScore)
        {
            Dreamland.SuggestShop("suggestDoubleScore", "Need better scores?", "Double score forever!");
        }
        else if (Dreamland.session.numFinishesWithoutSuperTrick == 3 && !PurchaseSettings.autoSuperTrick)
        {
            Dreamland.SuggestShop("suggestAutoSuperTrick", "Having a hard time landing the Special tricks on the Quarter Pipe?", "Land Special tricks automatically.");
        }

        ComputeStageFinishAchievements();
    }


    public static void NotifyStageLost()
    {
        // A loss is processed once per run.
        if (state == GameState.LOST) return;

        state = GameState.LOST;

        StatsManager.SaveAchievements();

        // Notify...
        Notify(Notification.STAGE_LOST);

        // numLosts restarts at 0 in RunGame, so the animal-removal offer appears on the fifth loss
        // of a stage.
        numLosts++;
        if (numLosts == 5 && !PurchaseSettings.removeAnimals)
        {
            Dreamland.SuggestShop("suggestRemoveAnimals", "Too many animals?", "You can remove the animals from all the tracks.");
        }

        Dreamland.session.StageLost();
    }

    public static void ChangeTimeScale(float value)
    {
        Time.timeScale = value;
    }

    public static void Dispose()
    {
        SoundFX.Dispose();
        skater.Dispose();

        skater      = null;
        ui         = null;
        stage       = null;
        mainCamera  = null;
        track       = null;

        // Unity's Destroy takes effect at the end of the frame, so instance.gameObject can still
        // be read on the next line.
        Destroy(instance);
        Destroy(instance.gameObject);
        instance = null;
    }

    #endregion

    #region Sound

    public static void PlayRandomTheme()
    {
        int numThemes = 3;
        // The first draw picks 0 to 2. Redraws pick 0 to 1 until the theme differs from
        // currentTheme, with Random.Range's upper bound excluded.
        int newTheme = UnityEngine.Random.Range(0, numThemes);

        while(newTheme == currentTheme) 
            newTheme = UnityEngine.Random.Range(0, numThemes-1);

        currentTheme = newTheme;
        PlayCurrentTheme();
    }

    public static void PlayCurrentTheme()
    {
        SoundFX.Get("MainTheme"+currentTheme).Play(1, true);
    }

    public static void StopCurrentTheme()
    {
        // The current theme fades to zero volume over 0.5 s instead of stopping at once.
        Tweener.VolumeTo(SoundFX.Get("MainTheme"+currentTheme).source, 0.0f, 0.5f, Curve.LINEAR).Start();
    }

    #endregion

    #region App Events

    public virtual void OnApplicationPause(bool pause)
    {
        // Only the moment the app goes to the background matters; returning does nothing.
        if (!pause) return;

        // The game is not paused during super-trick time, outside a running stage or while the
        // tutorial is showing.
        if (skater.stats.superTrickTimeEnabled) return;
        if (state != GameState.RUNNING) return;
        if (TutorialPanel.instance != null) return;
        
        ui.pauseScreen.Show(false);
        Game.PauseGame();

        Debug.Log("ApplicationPause");
    }

    public virtual void OnApplicationFocus(bool focus)
    {
        // Losing focus pauses the same way as going to the background, but this path has no
        // super-trick check.
        if (focus) return;

        if (state != GameState.RUNNING) return;
        if (TutorialPanel.instance != null) return;

        ui.pauseScreen.Show(false);
        Game.PauseGame();

        Debug.Log("ApplicationFocus");
    }

    #endregion

    #region Achievements

    public static void ComputeStageFinishAchievements()
    {
        // Achievements use cumulative totals for the current world, so each Done call runs every
        // time the threshold is met.
        World curWorld = Dreamland.GetCurrentWorld();

        // Awesome(999) AchievementN
        int numPerfects = curWorld.NumPerfects();
        if (numPerfects >= 5 ) StatsManager.achievements.Done("awesome_5");
        if (numPerfects >= 15) StatsManager.achievements.Done("awesome_15");
        if (numPerfects >= 30) StatsManager.achievements.Done("awesome_30");
        if (numPerfects >= 40) StatsManager.achievements.Done("awesome_40");

        // Bob's stars
        int numStars = curWorld.GetTotalStars();
        if (numStars >= 30 ) StatsManager.achievements.Done("bobs_30");
        if (numStars >= 60 ) StatsManager.achievements.Done("bobs_60");
        if (numStars >= 90 ) StatsManager.achievements.Done("bobs_90");
        if (numStars >= 120) StatsManager.achievements.Done("bobs_120");

        // Tried 10 times without winning...
        if (numLosts >= 10) StatsManager.achievements.Done("try_10_times");
        
        // Completed tutorial...
        if (curWorld.IsTutorialDone()) StatsManager.achievements.Done("tutorial_done");

        // 6/8/10 finishes without losts...
        if (Dreamland.session.numWinsWithoutLost >= 6) StatsManager.achievements.Done("no_fail_6");
        if (Dreamland.session.numWinsWithoutLost >= 8) StatsManager.achievements.Done("no_fail_8");
        if (Dreamland.session.numWinsWithoutLost >= 10) StatsManager.achievements.Done("no_fail_10");

        // Unlocked 10/20/30/40 tracks...
        int nonBlockedStages = curWorld.NonBlockedStages();
        if (nonBlockedStages >= 20) StatsManager.achievements.Done("unlock_10");
        if (nonBlockedStages >= 30) StatsManager.achievements.Done("unlock_20");
        if (nonBlockedStages >= 40) StatsManager.achievements.Done("unlock_30");
        if (nonBlockedStages >= 50) StatsManager.achievements.Done("unlock_40");
    }

    #endregion
}
