/*
 * Runs the home screen. Start initialises the game, wires the buttons, finds the sky, grass,
 * clouds and glow objects and records their positions, then takes one of three paths: jump
 * straight to the stage select, show the credits once, or run ShowIntro. The location string
 * tracks which of two views is on screen. GoToSky and GoToAboveClouds tween the same objects
 * between the recorded positions and the stage-select layout, and each does nothing if already at
 * its target. The static flags are class-wide, so credits and the notification load happen at most
 * once while they stay set.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/Intro")]
public class Intro : MonoBehaviour
{
	public static bool toCurrentWorld;
	public static bool hasShowedCredits;
	public static bool hasLoadedNotification;
    public Button       btnPlay;
    public Button       btnBack;
    public Button       btnAchievements;
    public Button       btnScores;
    public Button       btnShop;
    public Button       btnTV;
    public Button       btnMeet;

    public GameObject       groupSky;
    public GameObject       grass;
    public GameObject       clouds;
    public Vector3          groupSkyPos;
    public Vector3          grassPos;
    public Vector3          cloudsPos;
    
    public StageSelect      stageSelect;
    public Vector3          stageSelectPos;
    public GameObject       glow;

    public string           location; // sky|aboveClouds
    
    
	public virtual IEnumerator Start()
	{
        useGUILayout = false;
        location = "sky";
        
        Dreamland.Init();
        // WaitForSeconds follows scaled time, so resetting the time scale here keeps ShowIntro's
        // delays at their stated lengths.
        Time.timeScale = 1;

        btnPlay = Button.SetupButton(
            "IntroPlay",
            gameObject,
            "OnBtnPlayClick",
            new BehaviourBounce());

        btnAchievements = Button.SetupButton(
            "IntroBtnAchievements",
            gameObject,
            "OnBtnAchievementsClick",
            new BehaviourBounce());
        
        btnScores = Button.SetupButton(
            "IntroBtnScores",
            gameObject,
            "OnBtnScoresClick",
            new BehaviourBounce());

        btnShop = Button.SetupButton(
            "IntroBtnShop",
            gameObject,
            "OnBtnShopClick",
            new BehaviourBounce());

        btnTV = Button.SetupButton(
            "IntroBtnTV",
            gameObject,
            "OnBtnTVClick",
            new BehaviourBounce());
        
        groupSky = GameObject.Find("IntroGroupSky");
        grass = GameObject.Find("IntroGrass");
        clouds = GameObject.Find("IntroClouds");
        
        // These positions are recorded before any tween runs, because GoToSky tweens back to
        // exactly these values.
        groupSkyPos = groupSky.transform.position;
        grassPos = grass.transform.position;
        cloudsPos = clouds.transform.position;
        
        stageSelect = GOTools.Get("StageSelect") as StageSelect;
        stageSelectPos = stageSelect.transform.position;

        glow = GameObject.Find("IntroGlow");
        var glowPos = glow.transform.position;
        // The glow is lowered to height 0 before anything else is shown; ShowIntro repeats this
        // before fading it.
        glowPos.y = 0;
        glow.transform.position = glowPos;
        
        stageSelect.Mount(0);
        
        // Jump straight to current world (for reload after changing language)
        if (Intro.toCurrentWorld)
        {
        	// GoToCurrentWorld makes the move above the clouds with zero duration, while ShowIntro
        	// still runs for the music, the glow fade and the notification load.
        	StartCoroutine(GoToCurrentWorld());
	        StartCoroutine(ShowIntro());
		}
		else if (!Intro.hasShowedCredits && !Settings.skipCredits)
			ShowCredits();
		else
		{
			StartCoroutine(ShowIntro());
	    }
	    	
        yield break;
	}
    
    public virtual void ShowCredits ()
	{
        // Credits receives this object and the name ShowIntro. This path does not start ShowIntro
        // itself, and it sets the flag so later runs of Start skip the credits.
        Credits.ShowInstance(gameObject, "ShowIntro");
        Intro.hasShowedCredits = true;
	}

    public virtual IEnumerator ShowIntro ()
    {
        // Sponsor and platform layout is applied here rather than in Start, so it also runs on the
        // credits path.
        LayoutAdjustments();
        
        SoundFX.Get("MainTheme").Play(1, true);
    
        var glowPos = glow.transform.position;
        glowPos.y = 0;
        glow.transform.position = glowPos;
        yield return new WaitForSeconds(0.1f);

        Tweener.AlphaTo(glow, 0, 0.3f, Curve.LINEAR).Start();
        
        // The wait matches the 0.3 s fade, so the glow is destroyed only after it has become fully
        // transparent.
        yield return new WaitForSeconds(0.3f);
        
        Destroy(glow);
        
        // Report all saved achievements
        StatsManager.ReportAchievements();
        
        // Notifications
        if (!Intro.hasLoadedNotification)
        {
            yield return new WaitForSeconds(0.3f);
            // The flag is set before the load starts, so a second ShowIntro will not request the
            // notification again.
            Intro.hasLoadedNotification = true;
            NetLink.LoadNotification();
        }
        
        // Tracker
        Tracker.LogEvent("home", true);
    }
    
    public virtual void GoToSky()
    {
        // Returning early avoids starting duplicate tweens and a second stageSelect.Hide when the
        // view is already the sky.
        if (location == "sky") return;
        location = "sky";
        
        var time = 1f;
        var curve = Curve.SINE_INOUT;
        
        Tweener.MoveTo(groupSky.transform, groupSkyPos, time, curve).Start();
        Tweener.MoveTo(grass.transform, grassPos, time, curve).Start();
        Tweener.MoveTo(clouds.transform, cloudsPos, time, curve).Start();
        // Stage select is sent up to 1200 while the scenery returns to its recorded positions.
        Tweener.MoveY(stageSelect.transform, 1200, time, curve).Start();
        
        stageSelect.Hide(time);
    }
    
    public virtual IEnumerator GoToAboveClouds()
    {
    	if (location != "aboveClouds")
    	{
	        location = "aboveClouds";
	
	        // When jumping to the current world, a zero duration makes every tween below finish
	        // immediately.
	        float time = toCurrentWorld ? 0 : 1;
	        var curve = Curve.SINE_INOUT;
	        
	        Tweener.MoveY(groupSky.transform, -900, time, curve).Start();
	        // Grass drops to -1500 and clouds rise to height 0, keeping their recorded x and z, so
	        // the scene appears to climb above the clouds.
	        Tweener.MoveTo(grass.transform, new Vector3(0, -1500, 0), time, curve).Start();
	        Tweener.MoveTo(clouds.transform, new Vector3(cloudsPos.x, 0, cloudsPos.z), time, curve).Start();
	        Tweener.MoveY(stageSelect.transform, 0, time, curve).Start();
	        
	        stageSelect.StartCoroutine(stageSelect.Show(time));
        }
        yield break;
    }
    
    public virtual IEnumerator GoToCurrentWorld()
    {		   
	    // GoToAboveClouds has no yield before its work, so it reads toCurrentWorld while the flag
	    // is still true. Clearing the flag only afterwards is what gives the zero-duration move.
	    StartCoroutine(GoToAboveClouds());
        
        Intro.toCurrentWorld = false;
        yield break;
    }
    
    /*
             EVENTS
    ----------------------------------*/
    
    public virtual void OnBtnPlayClick()
    {
        StartCoroutine(GoToAboveClouds());
        SoundFX.Get("TapDream").PlayOneShot();
    }
    
    public virtual void  OnBtnBackClick ()
    {
        GoToSky();
        SoundFX.Get("Tap").PlayOneShot();
    }
    
    public virtual void OnBtnAchievementsClick()
    {
        Dreamland.GoToAchievements();
        SoundFX.Get("Owl").PlayOneShot();
    }
    
    public virtual void OnBtnScoresClick()
    {
        GameCenter.ShowLeaderboards();
        SoundFX.Get("Bunny").PlayOneShot();
        
        Tracker.LogEvent("gameCenter", true);
    }
    
    public virtual void OnBtnShopClick()
    {
        Dreamland.GoToShop("home");
        SoundFX.Get("Bunny").PlayOneShot();
    }
    
    public virtual void OnBtnTVClick()
    {
        SoundFX.Get("Tap").PlayOneShot();
        NetLink.OpenURLInWebView(Loader.sponsorWebview);
        
        Tracker.LogEvent("sponsorClick", false);
    }
    
    public virtual void OnBtnMeetClick()
    {
        SoundFX.Get("Tap").PlayOneShot();
        Dreamland.GoToBobsHome();
    }
    
    private void LayoutAdjustments()
    {
        // Sponsor Button
        if (Loader.sponsorDataLoaded)
        {
            // A remote sponsor image replaces the TV button's content texture. If that image is
            // missing, or if sponsor data never loaded, the button is pushed to x = -10000. With a
            // local image it is left unchanged.
            if (!Loader.useLocalSponsorImage) 
            {
                if (Loader.sponsorImage != null)
                {
                    var content = GameObject.Find("IntroBtnTVContent");
                    content.renderer.material.mainTexture = Loader.sponsorImage;
                }
                else
                {
                    var hiddenPos = btnTV.transform.position;
                    hiddenPos.x = -10000;
                    btnTV.transform.position = hiddenPos;
                }
            }
        }
        else
        {
            var hiddenPos = btnTV.transform.position;
            hiddenPos.x = -10000;
            btnTV.transform.position = hiddenPos;
        }
        
        // Android
        if (Settings.platform == Platform.ANDROID)
            btnScores.renderer.material.mainTextureOffset = new Vector2(0.75f, 0.5f);
        
        // iPad
        if (Settings.platform != Platform.IPAD) return;
        
        // On iPad the sky group is scaled to 90% and the TV button is shifted 55 units right.
        groupSky.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        var tvPos = btnTV.transform.position;
        tvPos.x = tvPos.x + 55;
        btnTV.transform.position = tvPos;
    }
}
