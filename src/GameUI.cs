/*
 * Drives the in-game HUD. Awake finds the score display, pause button, switch sign and pause
 * screen, LateUpdate keeps the score text in step with Game.stage.stats.score, and the stage
 * messages StagePrepare, StageStart, StageFinish and StageLost drive the HUD. Start records the
 * rest positions of the score and pause button and then parks both 100 units higher. Show slides
 * them down to the recorded positions, and Hide slides them back up by the same offset. The pause
 * button toggles Game's paused state together with the pause screen.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("DreamlandGame/GameUI")]
[System.Serializable]
public class GameUI : MonoBehaviour
{
    #pragma warning disable 0919, 0914
    
    public   Game  game;
    
    public   Button  btnPause;
    
    public   Score  score;
    
    public   SwitchSign  switchSign;
    
    public   PauseScreen  pauseScreen;
    
    /// <summary>
    /// Rest positions recorded in Start after any iPad shift; ShowScore and ShowBtnPause tween back
    /// to these Y values, and the Hide tweens go 100 above them.
    /// </summary>
    private   Vector3  scorePosition;
    
    private   Vector3  btnPausePosition;
    
    public   virtual   void  Awake (   )  {
        useGUILayout = false;
        game = GOTools.Get( "Game" ) as Game;
        score = GOTools.Get( "Score" ) as Score;
        switchSign = GOTools.Get( "SwitchSign" ) as SwitchSign;
        pauseScreen = GOTools.Get( "PauseScreen" ) as PauseScreen;
        btnPause = Button.SetupButton( "BtnPause", gameObject, "OnBtnPauseClick", new BehaviourBounce( 1.5f ) );
        Vector3 position = transform.position;
        // Pins the HUD root to world Y 0 before Start records any child positions.
        position.y = 0;
        transform.position = position;
        StageFinishScreen.LoadInstance();
    }
    
    public   virtual   void  Start (   )  {
        // The iPad shift must run before the positions below are stored, or the slide-in would
        // bring the items back to their unshifted places.
        LayoutAdjustments();
        btnPausePosition = btnPause.transform.localPosition;
        scorePosition = score.transform.localPosition;
        // Parks the score 100 units above its rest position until Show brings it down.
        float newPosY = score.transform.localPosition.y + 100;
        Vector3 scoreLocalPosition = score.transform.localPosition;
        scoreLocalPosition.y = newPosY;
        score.transform.localPosition = scoreLocalPosition;
        newPosY = btnPause.transform.localPosition.y + 100;
        Vector3 btnPauseLocalPosition = btnPause.transform.localPosition;
        btnPauseLocalPosition.y = newPosY;
        btnPause.transform.localPosition = btnPauseLocalPosition;
        // The DoubleScore marker stays visible only when the double-score purchase is active.
        if( !PurchaseSettings.doubleScore ) { GOTools.Hide( GameObject.Find( "DoubleScore" ) ); }
    }
    
    public   virtual   void  LateUpdate (   )  {
        // With no stage there are no stats to read.
        if( Game.stage == null ) { return; }
        if( Game.stage.stats.score != score.value ) { score.PrintValue( Game.stage.stats.score ); }
    }
    
    public   virtual   void  StagePrepare (   )  {
        StageFinishScreen.HideInstance(); pauseScreen.Hide();
    }
    
    public   virtual   void  StageStart (   )  {
        StageFinishScreen.HideInstance();
        score.PrintValue( 1 );
        StartCoroutine_Auto(Show());
    }
    
    public   virtual   void  StageFinish (   )  {
        StartCoroutine_Auto(Hide());
        // Both coroutines start together: the HUD begins to retract, and the finish screen appears
        // 0.5 s later.
        StartCoroutine_Auto(ShowStageFinishScreen());
    }
    
    public   virtual   void  StageLost (   )  {}
    
    public   virtual   IEnumerator  ShowStageFinishScreen (   )  
    {
        yield return new WaitForSeconds(0.5f);
        StageFinishScreen.ShowInstance();
    }
    
    public   virtual   IEnumerator  Show (   )  
    {
        ShowScore();
        // The score slides in first and the pause button 0.3 s later; Hide runs in reverse order,
        // with the switch and button first and the score last.
        yield return new WaitForSeconds(0.3f);
        ShowBtnPause();
    }
    
    public   virtual   IEnumerator  Hide (   )  
    {
        HideSwitch();
        HideBtnPause();
        yield return new WaitForSeconds(0.3f);
        HideScore();
    }
    
    public   virtual   void  ShowTouchTheClouds (   )  {}
    
    public   virtual   void  HideTouchTheClouds (   )  {}
    
    public   virtual   void  ShowSwitch (   )  {
        switchSign.Show();
    }
    
    public   virtual   void  HideSwitch (   )  {
        switchSign.Hide();
    }
    
    public   virtual   void  OnBtnPauseClick (   )  {
        // Pausing and resuming are blocked while super-trick time is enabled, and no tap sound
        // plays in that case.
        if( Game.skater.stats.superTrickTimeEnabled ) { return; }
        if( Game.paused )
        {
            pauseScreen.Hide();
            Game.ResumeGame();
        }
        else
        {
            pauseScreen.Show();
            Game.PauseGame();
        }
        SoundFX.Get( "Tap" ).PlayOneShot();
    }
    
    public   virtual   void  OnBtnBoosterClick (   )  {
        Game.skater.StartCoroutine_Auto(Game.skater.Booster());
    }
    
    public   virtual   void  ShowScore (   )  {
        // Tweens only Y, over 0.3 s, back to the value recorded in Start.
        Tweener.MoveY( score.transform, scorePosition.y, 0.3f, Curve.BACK_OUT ).Start();
    }
    
    public   virtual   void  HideScore (   )  {
        Tweener.MoveY( score.transform, scorePosition.y + 100, 0.3f, Curve.BACK_IN ).Start();
    }
    
    public   virtual   void  ShowBtnPause (   )  {
        Tweener.MoveY( btnPause.transform, btnPausePosition.y, 0.3f, Curve.BACK_OUT ).Start();
    }
    
    public   virtual   void  HideBtnPause (   )  {
        Tweener.MoveY( btnPause.transform, btnPausePosition.y + 100, 0.3f, Curve.BACK_IN ).Start();
    }
    
    private   void  LayoutAdjustments (   )  {
        // On iPad only, the pause button moves 60 units right and the score 80 units left, in
        // world space.
        if( Settings.platform != Platform.IPAD ) { return; }
        float btnPausePosX = btnPause.transform.position.x + 60;
        Vector3 btnPauseWorldPosition = btnPause.transform.position;
        btnPauseWorldPosition.x = btnPausePosX;
        btnPause.transform.position = btnPauseWorldPosition;
        float scorePosX = score.transform.position.x - 80;
        Vector3 scoreWorldPosition = score.transform.position;
        scoreWorldPosition.x = scorePosX;
        score.transform.position = scoreWorldPosition;
    }
    
    public   virtual   void  Main (   )  {}
    #pragma warning restore 0919, 0914
}
