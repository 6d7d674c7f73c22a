/*
 * Shows a stage-intro panel built from top, left and right pieces, a locker, a bar and a two-digit
 * stage number. One instance is kept: LoadInstance instantiates the prefab from Resources when
 * none exists, and Awake destroys any later copy. Show places the pieces off their rest positions,
 * tweens them in and notifies receiver from OnShowComplete. Hide moves the bar and, for unplayed
 * stages, the locker, then slides the pieces out, notifies receiver from OnHideComplete and moves
 * the root away. The shown flag makes repeated Show or Hide calls do nothing.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/LevelIntro")]
public class LevelIntro : MonoBehaviour
{
    public static LevelIntro    instance;
    public static GameObject    prefab;
    
    public Transform            transformCache;
    
    public GameObject           ptLeft;
    public GameObject           ptRight;
    public GameObject           ptTop;
    
    public GameObject           locker;
    public GameObject           bar;

    public GameObject           receiver;
    public bool                 shown;
    
    
    private Vector3             ptLeftPos;
    private Vector3             ptRightPos;
    private Vector3             ptTopPos;
    private Vector3             lockerPos;
    private Vector3             barPos;
    
    private Movie               number0;
    private Movie               number1;
    
	public virtual void  Awake ()
	{
	    useGUILayout = false;
	
	    // A later copy destroys itself and returns before it can replace instance or look up scene
	    // objects.
	    if (LevelIntro.instance != null) { Destroy(gameObject); return; }
	
        LevelIntro.instance = this;
        GOTools.Retain(gameObject);
        
	    transformCache = transform;
	    
	    ptLeft = GameObject.Find("LevelIntro-Left");
	    // Local positions read here are the rest positions. Every show and hide tween is an offset
	    // from them.
	    ptLeftPos = ptLeft.transform.localPosition;
	    
	    ptRight = GameObject.Find("LevelIntro-Right");
	    ptRightPos = ptRight.transform.localPosition;
	    
	    ptTop = GameObject.Find("LevelIntro-Top");    
	    ptTopPos = ptTop.transform.localPosition;
	    
	    locker = GameObject.Find("LevelIntro-Locker");
	    lockerPos = locker.transform.localPosition;
	    
	    bar = GameObject.Find("LevelIntro-Bar");
	    barPos = bar.transform.localPosition;
	    
	    number0 = GOTools.Get("LevelIntro-Number0", "Movie") as Movie;
	    number1 = GOTools.Get("LevelIntro-Number1", "Movie") as Movie;
	    
	    
	    ptTop.transform.localPosition = ptTopPos;
	    ptLeft.transform.localPosition = ptLeftPos;
	    ptRight.transform.localPosition = ptRightPos;
	    locker.transform.localPosition = lockerPos;
	    bar.transform.localPosition = barPos;
	    
	    var cachePos = transformCache.position;
	    // The root stays at y = -5000 until PrepareToShow sets it to 0.
	    cachePos.y = -5000;
	    transformCache.position = cachePos;
	}
	
	public virtual void  Start ()
	{
	}
    
    
    public virtual void  Show ()
    {
        if (shown) return;
        shown = true;
    
        GOTools.Show(gameObject);
        
        PrepareToShow();
        PrintStage();
        
        StartCoroutine(AnimateShow(0.3f));
    }
    
    public virtual void PrepareToShow ()
    {        
        // Top
        var topPos = ptTop.transform.localPosition;
        // Top starts 400 above its rest position, and left and right start 800 below theirs, so
        // each has a distance to travel in.
        topPos.y = ptTopPos.y + 400;
        ptTop.transform.localPosition = topPos;
        
        // Left
        var leftPos = ptLeft.transform.localPosition;
        leftPos.x = ptLeftPos.x;
        leftPos.y = ptLeftPos.y - 800;
        ptLeft.transform.localPosition = leftPos;
        
        // Right
        var rightPos = ptRight.transform.localPosition;
        rightPos.x = ptRightPos.x;
        rightPos.y = ptRightPos.y - 800;
        ptRight.transform.localPosition = rightPos;
    
        // Scene
        var cachePos = transformCache.position;
        cachePos.y = 0;
        transformCache.position = cachePos;
    }
    
    public virtual System.Collections.IEnumerator AnimateShow(float time)
    {
        // For a stage already played, the locker is hidden and the bar sits 20 left of rest.
        // Otherwise the locker is shown at rest with texture offset (0.25, 0.75).
        if (Dreamland.GetCurrentStage().WasPlayed())
        {
        	GOTools.Hide(locker);
        	var barLocalPos = bar.transform.localPosition;
        	barLocalPos.x = barPos.x - 20;
        	bar.transform.localPosition = barLocalPos;
	    }
	    else
	    {
	        GOTools.Show(locker);
	        locker.transform.localPosition = lockerPos;
	        bar.transform.localPosition = barPos;
	        locker.renderer.material.mainTextureOffset = new Vector2(0.25f, 0.75f);
	    }
	    
        yield return new WaitForSeconds(0.1f);

        Tweener.MoveY(ptTop.transform, ptTopPos.y, time, Curve.EXPO_OUT).Start();
        
        // The top moves first. The sides follow after half the duration, and the right piece's
        // callback calls OnShowComplete, so the notice comes once the last piece has arrived.
        yield return new WaitForSeconds(time * 0.5f);
        
        Tweener.MoveY(ptLeft.transform, ptLeftPos.y, time, Curve.EXPO_OUT).Start();
        Tweener.MoveY(ptRight.transform, ptRightPos.y, time, Curve.EXPO_OUT)
            .SetCallback(gameObject, string.Empty,string.Empty, "OnShowComplete")
            .Start();
    }
    
    public virtual void Hide ()
    {
        if (!shown) return;
        shown = false;
        StartCoroutine(Hide(0.3f));
    }
    /// <summary>
    /// With time 0.3, the locker moves at 0.1 s, the sides leave at 0.9 s, the top leaves at 1.125
    /// s, and OnHideComplete fires about 1.425 s after the call.
    /// </summary>
    public virtual System.Collections.IEnumerator Hide (float time)
    {
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(AnimateLocker());
        
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(AnimateHide(time));
    }
    
    private System.Collections.IEnumerator AnimateHide(float time)
    {   
        Tweener.MoveX(ptRight.transform, ptRightPos.x + 800, time, Curve.EXPO_IN).Start();
        Tweener.MoveX(ptLeft.transform, ptLeftPos.x - 800, time, Curve.EXPO_IN).Start();
        
        
        yield return new WaitForSeconds(time * 0.75f);
        
        Tweener.MoveY(ptTop.transform, ptTopPos.y + 400, time, Curve.EXPO_IN)
            .SetCallback(gameObject, string.Empty,string.Empty, "OnHideComplete")
            .Start();
    }
    
    private System.Collections.IEnumerator AnimateLocker()
    {        
        Tweener.MoveX(bar.transform, barPos.x - 70, 0.5f, Curve.SINE_OUT).Start();
        
        // The bar slides 70 left for every stage, but only an unplayed stage gets the locker
        // animation: texture switch, arc 200 right and 100 up, then a drop to 300 below rest.
        if (Dreamland.GetCurrentStage().WasPlayed()) yield break;
            
        locker.renderer.material.mainTextureOffset = new Vector2(0, 0.75f);
        Tweener.MoveX(locker.transform, lockerPos.x + 200, 0.6f, Curve.LINEAR).Start();
        Tweener.MoveY(locker.transform, lockerPos.y + 100, 0.3f, Curve.SINE_OUT).Start();
        
        yield return new WaitForSeconds(0.3f);
        Tweener.MoveY(locker.transform, lockerPos.y - 300, 0.3f, Curve.SINE_IN).Start();
    }
    
    public virtual void OnShowComplete()
    {        
        GOTools.Send(receiver, "OnLevelIntroShowComplete");
        // Receiver is cleared after the show notice, so the hide notice goes to whatever receiver
        // holds at that time.
        receiver = null;
    }
    
    public virtual void OnHideComplete()
    {        
        GOTools.Send(receiver, "OnLevelIntroHideComplete");
        
        var cachePos = transformCache.position;
        // After hiding, the root is parked at y = -2000, and PrepareToShow brings it back to 0.
        cachePos.y = -2000;
        transformCache.position = cachePos;
        GOTools.Hide(gameObject);
        
    }
    
    private void PrintStage()
    {
		// The number is one-based and padded to two characters. For example, selectedStage 4 gives
		// "5", then "05", which shows the digits 0 and 5. Only the first two characters are used.
		var str = (Dreamland.selectedStage + 1) + "";
		while (str.Length < 2)
			str = "0" + str;
		
		PrintStageNumber(number0, str.Substring(0, 1));
		PrintStageNumber(number1, str.Substring(1, 1));
    }
	
	private void PrintStageNumber(Movie movie, string strChar)
    {
        // Each digit is used directly as the frame index of its movie.
        movie.GoTo(int.Parse(strChar));
    }
    
    /*
        PUBLIC INTERFACE
    -------------------------------------*/
    public static void ShowInstance()
    {
		// Instantiate runs the clone's Awake, which assigns instance, so instance is set by the
		// time Show is called.
		LoadInstance();
		LevelIntro.instance.Show();
    }
    public static void HideInstance()
    {
        if (LevelIntro.instance == null) return;
        LevelIntro.instance.Hide();
    }
    public static void LoadInstance()
    {
        if (LevelIntro.instance != null) return;
        
        var prefab = Resources.Load("Prefabs/LevelIntro") as GameObject;
        Object.Instantiate(prefab);
    }
}
