/*
 * Acts as the game's static hub. Init builds one persistent "Dreamland" object carrying this
 * component, a Loader and a StatsManager, plus a child "Locker" collider that blocks input while
 * active. It then starts purchases, achievements and Game Center, loads the worlds and reconciles
 * purchases with progress. Static fields hold the selected world and stage, which stage
 * navigation, scene loading and analytics all read. Native plugins reply by calling methods named
 * in strings on this GameObject, such as OnGetRegion, OnRateAppClick and OnAdMobDismiss, so those
 * method names must stay in step with the calls that pass them.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
[AddComponentMenu("DreamlandGame/Dreamland")]
public class Dreamland : MonoBehaviour {
    /// <summary>
    /// Set in Awake; every static method that starts a coroutine or shows an alert goes through it,
    /// so a Dreamland component must exist first.
    /// </summary>
    public static Dreamland instance;
    public static UnityScript.Lang.Array worlds;
    public static GameObject updater;
    public static bool isLevelEditor;
    /// <summary>
    /// Zero-based indexes into worlds and into that world's stages; GetStageIdentifier presents
    /// them one-based.
    /// </summary>
    public static int selectedWorld;
    public static int selectedStage;
    public static bool hasRegisteredServices;
    public static Session session;
    public static Loader loader;
    /// <summary>
    /// Child of updater with a 5000 by 5000 trigger box at z -19 on layer 9; input is blocked only
    /// while it is active.
    /// </summary>
    public static GameObject locker;
    /// <summary>
    /// Recorded before the load starts, so a second request for the same scene during the delayed
    /// load is ignored.
    /// </summary>
    public static string sceneLoaded;
    /// <summary>
    /// Blocks ShowAdMob from showing again until OnAdMobDismiss clears it.
    /// </summary>
    public static bool adMobShown;
    public void Awake() {
        // With Settings.awaysReset on, saved preferences such as "hasRatedTheApp" and "playTimes"
        // are wiped on every start.
        if (Settings.awaysReset) PlayerPrefs.DeleteAll();
        useGUILayout = false;
        instance = this;
        CheckDevice();
        // Starts a callback chain: the reply arrives in OnGetRegion, which then requests the
        // review URL for that region.
        SystemUtils.GetProperty(gameObject.name, "region", "OnGetRegion");
    }
    public void OnGetRegion(string value) {
        // A reply of "dummyValue" leaves Settings.region unchanged.
        if (value != "dummyValue") Settings.region = value;
        // 432000 seconds is five days; a notification is scheduled each time a region reply
        // arrives.
        NotificationPlugin.ScheduleNotification("Zaltevia's Dreamland is missing you. Come dream with us again!", 432000);
        // The key joins the prefix and the region, so the URL depends on the region settled just
        // above.
        SystemUtils.GetProperty(gameObject.name, Boo.Lang.Runtime.RuntimeServices.op_Addition("appstore_review_", Settings.region), "OnGetAppReviewURL");
    }
    public void OnGetAppReviewURL(string value) {
        URLs.appReviewURL = value;
    }
    public void OnGetDevice(string pDevice) {
        Settings.device = pDevice;
    }
    /// <summary>
    /// Only refines the platform on an iOS player not already set to Android; any model string
    /// other than "iPad" ends up as IPHONE.
    /// </summary>
    public static void CheckDevice() {
        if (Settings.platform == Platform.ANDROID) return;
        if (Application.platform != RuntimePlatform.IPhonePlayer) return;
        if (SystemInfo.deviceModel == "iPad") Settings.platform = Platform.IPAD;
        else if (SystemInfo.deviceModel == "iPhone") Settings.platform = Platform.IPHONE;
        else Settings.platform = Platform.IPHONE;
    }
    public static void Init() {
        // Makes Init run once; later calls return without rebuilding anything.
        if (updater != null) return;
        updater = (new GameObject());
        updater.name = "Dreamland";
        // Adding the component runs its Awake, which sets instance, checks the device and requests
        // the region.
        updater.AddComponent("Dreamland");
        locker = new GameObject();
        locker.name = "Locker";
        locker.AddComponent(typeof(BoxCollider));
        locker.transform.parent = updater.transform;
        locker.collider.isTrigger = true;
        (locker.collider as BoxCollider).size = new Vector3(5000, 5000, 0.1f);
        {
            // A transform position is a struct copy, so it is edited and written back to move the
            // locker to z -19.
            Vector3 position = locker.transform.position;
            position.z = -19;
            locker.transform.position = position;
        }
        locker.layer = 9;
        // The locker starts inactive, so input is free until LockInteraction is called.
        UnlockInteraction();
        SystemUtils.GetDevice(updater.name);
        loader = (Loader)updater.AddComponent("Loader");
        updater.AddComponent("StatsManager");
        // Keeps the hub and its child locker alive across scene loads.
        Object.DontDestroyOnLoad(updater);
        session = (new Session());
        // Must come before LoadStages, because World.Load runs UpdateLocks, which reads
        // Purchase.items.
        Purchase.Init();
        StatsManager.LoadAchievements();
        GameCenter.Init();
        GameCenter.listener = updater;
        GameCenter.AuthenticateLocalPlayer();
        RegisterServices();
        // Must precede UpdatePurchasesByPlay, which reads worlds through GetCurrentWorld.
        LoadStages();
        UpdatePurchasesByPlay();
    }
    public static void LockInteraction() {
        locker.active = true;
    }
    public static void UnlockInteraction() {
        locker.active = false;
    }
    public void OnLocalPlayerAuthenticated(string alias) {
        StatsManager.ReportAchievements();
    }
    public static void RegisterServices() {
        // Only sets the flag; any later call does nothing.
        if (hasRegisteredServices) return;
        hasRegisteredServices = true;
    }
    public static void LoadStages() {
        // Rebuilds the list on each call; World.Load fills its stages from the Resources folder
        // given here.
        worlds = (new UnityScript.Lang.Array());
        AddWorld("World1", "Tracks/World1");
        StatsManager.ComputeScores();
    }
    public static void AddWorld(string name, string path) {
        // The index is taken before the push, so it matches the world's position in worlds; World1
        // gets 0.
        World world = (new World(name, worlds.length));
        world.Load(path);
        worlds.Push(world);
    }
    public static void StartGame() {
        LevelIntro.ShowInstance();
        // Waits one second while the intro shows, then starts the selected stage.
        instance.StartCoroutine_Auto(instance.StartGameWithDelay(1));
    }
    public static void GoToNextStage() {
        // On the last stage of the last world the game ends. Otherwise selectedStage advances
        // within the current world and the next stage starts after the intro.
        if (IsLastStage()) FinishGame();
        else {
            CleanMemory();
            selectedStage = checked (selectedStage + 1);
            LevelIntro.ShowInstance();
            instance.StartCoroutine_Auto(instance.StartGameWithDelay(1));
        }
    }
    public IEnumerator StartGameWithDelay(float time) {
        yield return new WaitForSeconds(time);
        // Removes the scene object named "Intro" and forces a collection before Game builds the
        // stage.
        Object.Destroy(GameObject.Find("Intro"));
        CleanMemory();
        Game.StartGameWithStage(GetCurrentStage());
    }
    public static void GoToIntro() {
        LoadScene("Intro", true);
    }
    public static void GoToStageSelect() {
        // Both this and GoToIntro load the same scene; the flag lets Intro tell the two requests
        // apart.
        Intro.toCurrentWorld = true;
        LoadScene("Intro", true);
    }
    public static void GoToShop(string referer) {
        ShopScreen.referer = referer;
        LoadScene("Shop", true);
    }
    public static void GoToAchievements() {
        LoadScene("Achievements", true);
    }
    public static void GoToBobsHome() {
        LoadScene("BobsHome", true);
    }
    public static World GetCurrentWorld() {
        return (worlds[selectedWorld] as World);
    }
    public static Stage GetCurrentStage() {
        World world = GetCurrentWorld();
        // Yields null when no world is selected; otherwise selectedStage must lie within the
        // world's stages.
        return (!RuntimeServices.EqualityOperator(world, null)? world.stages[selectedStage] : null);
    }
    public static Stage GetNextStage() {
        World world = GetCurrentWorld();
        Stage stage;
        // Yields null when there is no world or the current stage is the last. For example, with
        // 30 stages and selectedStage 29, the test 30 >= 30 gives null.
        if (RuntimeServices.EqualityOperator(world, null)) stage = null;
        else if (checked (selectedStage + 1) >= UnityScript.Lang.Extensions.get_length(world.stages)) stage = null;
        else {
            object next = world.stages[checked (selectedStage + 1)];
            stage = (!RuntimeServices.EqualityOperator(next, null)? (next as Stage) : null);
        }
        return stage;
    }
    public static void UnlockNextStage() {
        Stage stage = GetNextStage();
        if (RuntimeServices.EqualityOperator(stage, null)) return;
        // Sets OPENED directly; the next UpdateLocks pass recomputes every state from plays, stars
        // and purchases and can override it.
        stage.state = StageState.OPENED;
    }
    public static bool IsFirstStage() {
        // True only for stage 0 of world 0.
        bool isFirst = (selectedStage == 0);
        if (isFirst) {
            isFirst = (selectedWorld == 0);
        }
        return isFirst;
    }
    public static void CleanMemory() {
        System.GC.Collect();
    }
    public static void LoadScene(string id) {
        LoadScene(id, false);
    }
    public static void LoadScene(string id, bool useDefaultLoading) {
        // Requesting the scene already recorded does nothing.
        if (id == sceneLoaded) return;
        // Leaving Intro ends the "home" timed event.
        if (sceneLoaded == "Intro") Tracker.EndTimedEvent("home");
        sceneLoaded = id;
        if (useDefaultLoading) {
            // Shows the Loading overlay and loads after 0.3 seconds; LoadLevelDelayed then passes
            // the same 0.3 to Hide.
            Loading.instance.Show(0.2f);
            instance.StartCoroutine_Auto(instance.LoadLevelDelayed(id, 0.3f));
        }
        else instance.LoadLevel(id);
    }
    public IEnumerator LoadLevelDelayed(string id, float delay) {
        yield return new WaitForSeconds(delay);
        LoadLevel(id);
        Loading.instance.StartCoroutine_Auto(Loading.instance.Hide(delay));
    }
    public void LoadLevel(string id) {
        Application.LoadLevel("Empty");
        CleanMemory();
        Application.LoadLevel(id);
    }
    public void IncreasePlayTimes() {
        // The count is stored under "playTimes" and incremented by one; a missing key reads as 0.
        int count = PlayerPrefs.GetInt("playTimes");
        if (RuntimeServices.EqualityOperator(count, null)) count = 0;
        count = checked (count + 1);
        PlayerPrefs.SetInt("playTimes", count);
    }
    public static string GetStageIdentifier() {
        // Joins the one-based world and stage with a dash: selectedWorld 0 and selectedStage 4
        // give "1-5".
        return RuntimeServices.op_Addition(RuntimeServices.op_Addition(checked (selectedWorld + 1), "-"), checked (selectedStage + 1));
    }
    public static void RateThisApp() {
        // Once OnRateAppClick has stored 1 here, the prompt stops appearing unless preferences are
        // reset.
        if (PlayerPrefs.GetInt("hasRatedTheApp") == 1) return;
        AlertPlugin.Show(instance.gameObject.name, "Rate this Game!", "If you are enjoying, rate this!", "RATE THIS!", "Cancel", "OnRateAppClick");
        // Starts a timed "showAlert" event tagged with the zero-based stage only; OnRateAppClick
        // ends it.
        Tracker.LogEvent("showAlert", true, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("levelId:", selectedStage), ",alertId:rateApp"));
    }
    public void OnRateAppClick(string buttonId) {
        string accepted = "no";
        // Button "0" counts as acceptance. It opens the URL received in OnGetAppReviewURL and sets
        // the rated flag; any other id only logs "accepted:no".
        if (buttonId == "0") {
            NetLink.OpenURLInWebView(URLs.appReviewURL);
            PlayerPrefs.SetInt("hasRatedTheApp", 1);
            accepted = "yes";
        }
        Tracker.EndTimedEvent("showAlert", Boo.Lang.Runtime.RuntimeServices.op_Addition("accepted:", accepted));
    }
    public static void SuggestShop(string id, string title, string message) {
        AlertPlugin.Show(instance.gameObject.name, title, message, "Yes!", "No, thanks.", "OnSuggestShopClick");
        Tracker.LogEvent("showAlert", true, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("levelId:", selectedStage), ",alertId:"), id));
    }
    public void OnSuggestShopClick(object buttonId) {
        string accepted = "no";
        // The id arrives as an object and is compared with "0" at run time. On acceptance a
        // running game is exited before the shop loads with referer "alert".
        if (RuntimeServices.EqualityOperator(buttonId, "0")) {
            if (Game.instance != null) Game.ExitGame();
            accepted = "yes";
            GoToShop("alert");
        }
        Tracker.EndTimedEvent("showAlert", Boo.Lang.Runtime.RuntimeServices.op_Addition("accepted:", accepted));
    }
    public static void ShowAdMob() {
        if (adMobShown) return;
        adMobShown = true;
        AdMobPlugin.Show("Dreamland");
        Tracker.LogEvent("levelAd", true, Boo.Lang.Runtime.RuntimeServices.op_Addition("levelId:", selectedStage));
    }
    public void OnAdMobDismiss() {
        // Ends the timed event only if ShowAdMob started it, then clears the flag and restores
        // Time.timeScale to 1.
        if (adMobShown) Tracker.EndTimedEvent("levelAd", Boo.Lang.Runtime.RuntimeServices.op_Addition("levelId:", selectedStage));
        adMobShown = false;
        Time.timeScale = 1;
        Debug.Log("ADMOB DISMISS");
    }
    public static bool IsLastStage() {
        // True when both the last world and its last stage are selected; with one world of 30
        // stages that means selectedWorld 0 and selectedStage 29.
        return ((!checked (selectedWorld == worlds.length - 1 && selectedStage == UnityScript.Lang.Extensions.get_length(GetCurrentWorld().stages) - 1))? 0 : 1) != 0;
    }
    public static void FinishGame() {
        Loading.instance.Show(0.3f, false);
        // After 0.3 seconds ShowEndVideo switches to "Empty" and, 0.3 seconds later, goes to
        // Intro.
        instance.StartCoroutine_Auto(instance.ShowEndVideo(0.3f));
    }
    public IEnumerator ShowEndVideo(float delay) {
        yield return new WaitForSeconds(delay);
        Application.LoadLevel("Empty");
        yield return new WaitForSeconds(0.3f);
        // The "Empty" load bypasses LoadScene, so sceneLoaded still names the previous scene and
        // Intro is not skipped unless that scene was Intro itself.
        GoToIntro();
    }
    public static void UpdateSettingsByPurchase() {
        PurchaseSettings.unblockAllStages = Purchase.IsSold("World1");
        PurchaseSettings.unlockAllStages = Purchase.IsSold("LevelsUnlocked");
        PurchaseSettings.autoSuperTrick = Purchase.IsSold("AutoSuperTrick");
        PurchaseSettings.removeAnimals = Purchase.IsSold("RemoveAnimals");
        PurchaseSettings.doubleScore = Purchase.IsSold("DoubleScore");
        // Any one of these products, including ones granted by UpdatePurchasesByPlay, locks ads.
        if (PurchaseSettings.unblockAllStages || PurchaseSettings.unlockAllStages || PurchaseSettings.autoSuperTrick || PurchaseSettings.removeAnimals || PurchaseSettings.doubleScore) {
            Debug.Log("Locking AdMob!");
            AdMobPlugin.locked = true;
        }
        World world = GetCurrentWorld();
        // Recomputes stage states so the new flags take effect at once.
        world.UpdateLocks();
    }
    public static void UpdatePurchasesByPlay() {
        World world = GetCurrentWorld();
        // Progress earned by play is recorded as a purchase. A world with no BLOCKED stage grants
        // "World1"; one with no LOCKED or BLOCKED stage grants "LevelsUnlocked".
        if (!world.HasStageBlocked()) Purchase.GetItem("World1").Buy();
        if (!world.HasStageLocked()) Purchase.GetItem("LevelsUnlocked").Buy();
        UpdateSettingsByPurchase();
    }
    public void OnLeaderboardsClose() {
        Tracker.EndTimedEvent("gameCenter");
    }
    public void Main() {
    }
}
