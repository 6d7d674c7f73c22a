/*
 * Skater
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 

/// <summary>
/// Drives one skater body through a stage. The position coroutine raycasts for ground distance,
/// FixedUpdate applies forces and speed caps, and Update turns that state into ground, walk, air,
/// finish and loss events. Stage and session methods switch the rigidbody between kinematic and
/// simulated.
/// </summary>
[Serializable]
[AddComponentMenu("DreamlandGame/Skater")]
public class Skater : MonoBehaviour
{

  //Cached
  public Transform transformCache;
  /// <summary>
  /// Filled in Awake from the object's own rigidbody. Reset, FixedUpdate and Update all read it, so
  /// Awake must run first.
  /// </summary>
  public Rigidbody rigidbodyCache;
  public Collider colliderCache;
  public Collider colliderSkateCache;

  //Stats
  public Vector3 leaveGroundPoint;
  /// <summary>
  /// Distance along the skater's down axis to the first layer-15 hit, or 100 when nothing is hit or
  /// the hit collider is a trigger. Update treats anything from 0.15 up as airborne.
  /// </summary>
  public float groundDistance;
  public Vector3 groundNormal;
  /// <summary>
  /// Angle in degrees between world right and the ground normal, so flat ground facing straight up
  /// gives 90.
  /// </summary>
  public float groundNormalAngle;
  /// <summary>
  /// Moves SLEEPING, then PREPARING, RUNNING and FINISHED, or LOST. StartSession, FinishSession and
  /// Lose are the only steps that move it on, and Reset returns it to SLEEPING.
  /// </summary>
  public SessionState sessionState;
  public SkaterStats stats;      
  
  //Actions
  public SkaterActions actions;     
  
  //FX
  public SkaterFX fx;

  //Style
  public GameObject skate;
  public GameObject skateImg;
  public GameObject bodyImg;
  /// <summary>
  /// Local pose of the body image captured in Awake. MountSkater restores it after the body has
  /// been thrown off as a free rigidbody.
  /// </summary>
  public Vector3 bodyPosition;
  public Vector3 bodyRotation;
  
  //Misc
  public float maxSpeedX;
  /// <summary>
  /// The speed cap actually applied. FixedUpdate eases it toward maxSpeedX, while Impulse and
  /// Booster set it directly so a raised cap takes effect at once.
  /// </summary>
  public float lerpSpeedX;
  /// <summary>
  /// Time.time at which Update ends the current impulse, one second after Impulse.
  /// </summary>
  public float impulseTime;
  public float distance;
  public float distanceDelta;
  public Vector3 positionDelta;
  public Vector3 lastPosition;
  public Vector3 startPoint;
  /// <summary>
  /// Set in FinishSession to 0.05 left of the finishing position. Update then stops the skater from
  /// passing this x.
  /// </summary>
  public Vector3 finishPoint;
  /// <summary>
  /// Target x for the finished skater, set once per entry by EnterQuarterFlat.
  /// </summary>
  public Vector3 flatPosition;
  /// <summary>
  /// Guards StartPositionUpdate against a second loop starting while one is running; clearing it
  /// ends the loop at its next wakeup.
  /// </summary>
  private bool updatingPosition;
  private bool updatingVelocity;
  
  public virtual void Awake () 
  {
    useGUILayout = false;

    // Looks up and caches the components and scene objects every other method depends on. The body
    // image's local pose is recorded before any mount or unmount changes it.
    rigidbodyCache = rigidbody;
    transformCache = transform;
    colliderCache = collider;
    skateImg = GameObject.Find("SkateImg");
    bodyImg = GameObject.Find("Bob");
    skate = GameObject.Find("Skate");
    colliderSkateCache = skate.collider;
    bodyPosition = bodyImg.transform.localPosition;
    bodyRotation = bodyImg.transform.localEulerAngles;
    actions = gameObject.GetComponent("SkaterActions") as SkaterActions; 
    fx = gameObject.GetComponent("SkaterFX")  as SkaterFX; 

    // Holds the body kinematic and parked at (-5000, -5000, 0) until a Reset places it at the
    // start point.
    rigidbodyCache.isKinematic = true;
    transformCache.position = new Vector3(-5000, -5000, 0);
    
    stats = new SkaterStats();
    stats.Reset();
  }

  public virtual void Reset()
  {
    stats.Reset(); 
    fx.Reset();  
    actions.Reset();      
    // Made non-kinematic briefly so the mass, drag and velocity resets below apply to a simulated
    // body. It goes back to kinematic at the end, and StageStart or Unlock frees it again.
    rigidbodyCache.isKinematic = false;
    sessionState = SessionState.SLEEPING;  
    // Both exits return early when the flag is already clear, so calling them on a fresh reset is
    // harmless.
    ExitAboveClouds();
    ExitQuarter();
    distance = 0;
    distanceDelta = 0;
    rigidbodyCache.mass = 5;
    rigidbodyCache.angularDrag = 10;
      
    rigidbodyCache.velocity = Vector3.zero;
    MountSkater();

    maxSpeedX = SkaterConfig.baseSpeed;
    lerpSpeedX = SkaterConfig.baseSpeed;
    
    // Needs an object tagged StartPoint in the scene. startPoint is taken after the move, so it
    // records that location.
    transformCache.position = GameObject.FindWithTag("StartPoint").transform.position;
    transformCache.eulerAngles = Vector3.zero; 
    
    startPoint = transformCache.position;
    stats.disableControls = true;
    rigidbodyCache.isKinematic = true;
    
    Game.ChangeTimeScale(1);  
    Game.mainCamera.FocusOut();
    
    // Seeding lastPosition here keeps the first positionDelta in Update from spanning the
    // teleport.
    lastPosition = transformCache.position;
    positionDelta = Vector3.zero;
    
    StartUpdates();
  }
  
  public virtual void StagePrepare(){ Reset(); }
  
  /// <summary>
  /// Resets with controls locked, then after 0.1 s of scaled time enables controls and lets physics
  /// move the body.
  /// </summary>
  public virtual IEnumerator StageStart()
  { 
    Reset();    
    yield return new WaitForSeconds(0.1F);
    stats.disableControls = false; 
    rigidbodyCache.isKinematic = false;
  }
  
  public virtual void StageLost()
  { 
    stats.disableControls = true;
    StopUpdates();
  }

  public virtual void StageFinish()
  {
    stats.disableControls = true;
    StopUpdates();    
  }

  /// <summary>
  /// Runs only from SLEEPING. It holds PREPARING for 0.75 scaled seconds while the preparation
  /// action plays, then switches to RUNNING, the state FixedUpdate needs before it applies speed
  /// limits.
  /// </summary>
  public virtual IEnumerator StartSession() 
  {    
    if(sessionState != SessionState.SLEEPING) yield break;    
    sessionState = SessionState.PREPARING;    
    actions.Prepare(); 
    yield return new WaitForSeconds(0.75F); 
    sessionState = SessionState.RUNNING; 
  }   
    
  /// <summary>
  /// Acts only on a RUNNING session. It ends speeding, records the finish point and drops
  /// horizontal velocity, leaving vertical motion to carry on.
  /// </summary>
  public virtual void FinishSession()
  {   
    if(sessionState == SessionState.FINISHED) return;
    if(sessionState != SessionState.RUNNING) return;    
    sessionState = SessionState.FINISHED;
    stats.speeding = false;
    finishPoint = transformCache.position;
    finishPoint.x -= 0.05F;
    rigidbodyCache.velocity = rigidbodyCache.velocity.WithX(0);   
  }
  
  /// <summary>
  /// Removes the body image's rigidbody before reparenting so it follows the skater's transform
  /// instead of simulating on its own.
  /// </summary>
  public virtual void MountSkater()
  {
    GOTools.Hide(skateImg);
    
    Destroy(bodyImg.rigidbody);
    
    bodyImg.transform.parent = transformCache;
    bodyImg.transform.localPosition = bodyPosition;
    bodyImg.transform.localEulerAngles = bodyRotation;
  }
  
  /// <summary>
  /// Frees the body as its own rigidbody. It keeps 80% of the skater's horizontal speed and gets an
  /// upward kick, so a skater at x-velocity 20 throws the body at 16. The spin torque is skipped on
  /// Android.
  /// </summary>
  public virtual void UnmountSkater()
  {
    bodyImg.transform.parent = null;
    bodyImg.AddComponent(typeof(Rigidbody));

    bodyImg.rigidbody.velocity = bodyImg.rigidbody.velocity.WithX(rigidbodyCache.velocity.x * 0.8F);    
    bodyImg.rigidbody.AddForce(Vector3.up * 1000, ForceMode.Acceleration);
    
    if(Settings.platform != Platform.ANDROID)
    	bodyImg.rigidbody.AddTorque(Vector3.forward * -1000,  ForceMode.Acceleration);
    
    GOTools.Show(skateImg);
    GOTools.Send(skateImg, "PlayScene", "Skate");

    fx.soundCrash2.PlayOneShot();
    
    fx.StartCoroutine(fx.ShowFailOverlay());
  }  
  
  /// <summary>
  /// Acts only while the game is RUNNING. It restarts after 2 scaled seconds only if the game state
  /// is then LOST.
  /// </summary>
  public virtual IEnumerator Lose()
  { 
    if(Game.state != GameState.RUNNING) yield break;    
    Game.NotifyStageLost();
    sessionState = SessionState.LOST;
    yield return new WaitForSeconds(2);    
    if(Game.state == GameState.LOST) Game.RestartGame();
  }
  
  public virtual void StartUpdates()
  {
    StartCoroutine(StartPositionUpdate());    
  }
  
  public virtual void StopUpdates()
  {
    StopPositionUpdate();   
  }

  /// <summary>
  /// Samples every 0.05 s of scaled time instead of every frame. The ray starts 0.35 below the
  /// skater's origin along its own down axis and detects hits up to 100 units on layer 15 only.
  /// </summary>
  public virtual IEnumerator StartPositionUpdate()
  {
    if(updatingPosition) yield break;
    updatingPosition = true;
    float deltaTime = 0.05F;
    while(updatingPosition)
    {
      Vector3 down = -transformCache.up;
      RaycastHit hit = new RaycastHit();
      Vector3 pos = transformCache.position - transformCache.up * 0.35F;

      if(Physics.Raycast(pos, down, out hit, 100F, 1 << 15)) {        
        groundNormal = hit.normal;
        groundNormalAngle = Vector3.Angle(Vector3.right, groundNormal);
        if(hit.collider.isTrigger) 
          groundDistance = 100; 
        else 
          groundDistance = hit.distance;
      } else 
        groundDistance = 100;
     
      // Counts as advancing when moving right faster than 1 or vertically faster than 5 in either
      // direction. Otherwise idleTime grows by 0.05 per sample.
      if(rigidbodyCache.velocity.x > 1 || Mathf.Abs(rigidbodyCache.velocity.y) > 5) {
        stats.advancing = true;
        stats.idleTime = 0;
      } else {
        stats.advancing = false;
        stats.idleTime += deltaTime;
      }

      yield return new WaitForSeconds(deltaTime);   
    }
  }  
  
  public virtual void StopPositionUpdate()
  {
    updatingPosition = false;   
  }

  public virtual void StopVelocityUpdate()
  {
    updatingVelocity = false;   
  }
  
  /// <summary>
  /// Builds one acceleration vector from the ground and speeding flags. On the ground it presses
  /// the board against the surface, and speeding adds push along the board. In the air it adds
  /// downward pull, larger when speeding, only while falling slower than 25.
  /// </summary>
  public virtual void FixedUpdate()
  {
    if(sessionState == SessionState.LOST) return;
    
    float deltaTime = Time.fixedDeltaTime;      
    Vector3 direction = Vector3.zero;    
    Vector3 gain = Vector3.zero;

    if (stats.onGround) 
    {      
      direction = -transformCache.up;      
      gain += direction * 2000;  
    }    
        
    if (stats.onGround && stats.speeding) 
    {
      direction = transformCache.right;      
      gain += direction * 1000;         
    }
    
    if (!stats.onGround && stats.speeding){
      direction = -Vector3.up;
      if(rigidbodyCache.velocity.y > -25)
        gain += direction * 5000;   
    }

    if (!stats.onGround && !stats.speeding){ 
      direction = -Vector3.up;
      if(rigidbodyCache.velocity.y > -25)
        gain += direction * 1000;        
    }

    // Only the x component is dropped once over the cap, so pressing and gravity still apply at
    // top speed.
    if (rigidbodyCache.velocity.x > lerpSpeedX) 
      gain.x = 0;
    
    if (!stats.onGround) 
      stats.offGroundTime += deltaTime;

    // The vector is scaled by the fixed step before being applied as an acceleration, so per
    // second it acts as gain times fixedDeltaTime.
    rigidbodyCache.AddForce(gain * deltaTime, ForceMode.Acceleration);
      
    if (sessionState == SessionState.RUNNING)
    {
      // With a 0.02 fixed step the lerp factor is 0.2, so the cap closes a fifth of its gap to
      // maxSpeedX each physics step.
      lerpSpeedX = Mathf.Lerp(lerpSpeedX, maxSpeedX, deltaTime * 10);
      
      if(stats.onGround)
      {
        rigidbodyCache.velocity = Vector3.ClampMagnitude(rigidbodyCache.velocity, lerpSpeedX);   
        
        // right.x above 0.3 means the board is tilted less than about 72.5 degrees. Then a slow
        // skater is eased toward x-speed 5. On steeper slopes vertical speed is raised to at least
        // 4 so the skater keeps climbing.
        if(transformCache.right.x > 0.3F) {
          if (rigidbodyCache.velocity.x < 5)
            rigidbodyCache.velocity = rigidbodyCache.velocity.WithX(Mathf.Lerp(rigidbodyCache.velocity.x, 5, 5F * deltaTime));    
        }
        else if (rigidbodyCache.velocity.y < 4)
          rigidbodyCache.velocity = rigidbodyCache.velocity.WithY(4F);
      }   
    }
    
    stats.velocity = rigidbodyCache.velocity;
    stats.velocityMagnitude = rigidbodyCache.velocity.magnitude;
  }

  /// <summary>
  /// Turns the sampled state into one-shot events. Each handler also checks its own flag, so the
  /// per-frame conditions never fire an event twice.
  /// </summary>
  public virtual void Update()
  {   
    if(sessionState == SessionState.LOST) return;    
    if(Game.state == GameState.FINISHED) return;    
    
    float deltaTime = Time.deltaTime;
        
    // One 0.15 threshold sets both directions: below it touches down, at or above it leaves. A ray
    // miss or trigger hit, stored as 100, always counts as airborne.
    if(stats.onGround == false && groundDistance < 0.15F) OnTouchGround();
    if(stats.onGround == true && groundDistance >= 0.15F) OnLeaveGround();
    
    // Levels the skater's roll toward zero only when clearly airborne and no super trick is active
    // or enabled, so trick rotations are left untouched.
    if(stats.onGround == false && groundDistance > 1.2F && stats.superTrickDone == false && stats.superTrickTimeEnabled == false) {      
      transformCache.eulerAngles = transformCache.eulerAngles.WithZ(Mathf.LerpAngle(transformCache.eulerAngles.z, 0, deltaTime * 10));      
    }

    if(stats.grinding) 
      rigidbodyCache.velocity = rigidbodyCache.velocity.WithX(Mathf.Lerp(rigidbodyCache.velocity.x, SkaterConfig.grindSpeed, deltaTime * 50));
        
    if(!stats.walking && stats.onGround){
      if(rigidbodyCache.velocity.x > 0.1F && stats.velocityMagnitude >= 0.2f) OnBeginWalk();
    }    
   
    if(stats.walking && stats.onGround && stats.velocityMagnitude < 0.2F) OnStopWalk();
    
    if(!stats.ascendingInAir && !stats.onGround){
      if(rigidbodyCache.velocity.y > 0) OnAscendInAirStart();
    }
         
    if(stats.ascendingInAir == true && (stats.onGround == true || rigidbodyCache.velocity.y <= 0))
      OnAscendInAirFinish();
    
    if(!stats.onGround) {
      // The else-if order means the height awards are checked only once above the clouds is
      // already set. At y 160 the first frame awards level 1. With the level then at 1 the 90
      // branch is skipped and a later frame awards level 2.
      if(transformCache.position.y >= 60 && stats.aboveClouds == false) EnterAboveClouds();
      else if(transformCache.position.y < 60  &&  stats.aboveClouds == true) ExitAboveClouds(); 
      else if(transformCache.position.y >= 90  &&  stats.aboveCloudsLevel < 1) {
        stats.aboveCloudsLevel = 1;
        StatsManager.achievements.Increase("moon_height", 3.34f);
      }  else if(transformCache.position.y >= 150  &&  stats.aboveCloudsLevel != 2){
        stats.aboveCloudsLevel = 2;
        StatsManager.achievements.Increase("space_height", 3.34f);
      }      
    }


    if(sessionState == SessionState.FINISHED) {

      // Clamps x to the finish point so a finished skater cannot roll past it, and leaves any
      // active super trick once falling.
      if(transformCache.position.x > finishPoint.x)
        transformCache.position = transformCache.position.WithX(finishPoint.x);
      
      if(stats.superTrickDone == true && rigidbodyCache.velocity.y < 0) 
        actions.ExitSuperTrick();
    }

    if(sessionState == SessionState.FINISHED && stats.onGround) {      
      if(transformCache.position.y < finishPoint.y - 3) stats.preparingCelebration = true;
      if(stats.walking && stats.inQuarterFlat) {
        // Pulls x-velocity toward minus the distance from flatPosition, so 3 units away targets
        // -3, easing the walk to a stop at the flat.
        float distance = Mathf.Abs(transformCache.position.x - flatPosition.x);
        rigidbodyCache.velocity = rigidbodyCache.velocity
        .WithX(Mathf.Lerp(rigidbodyCache.velocity.x, -distance, 5 * deltaTime));
      }
    }
    
    // Falling below y 0 loses the stage.
    if(sessionState != SessionState.LOST && transformCache.position.y < 0) 
      StartCoroutine(Lose());

    if(stats.impulsing && Time.time > impulseTime)
      StopImpulse();

    positionDelta = transformCache.position - lastPosition;
    lastPosition = transformCache.position;

    if(stats.grinding)
    {
      stats.grindTime += deltaTime;
      // Converts each full second of grinding into one stage grind unit. The timer restarts at
      // zero, so any excess over one second in that frame is dropped.
      if(stats.grindTime >= 1) 
      {
        Game.stage.AddGrindTime(1);
        StatsManager.achievements.Increase("grind_200", 0.5f);
        stats.grindTime = 0;
      }
    }
  }

  /// <summary>
  /// Landing clears jump and air time, closes open tricks and the combo, and picks the landing
  /// action by priority: grinding, then speeding, then a plain land. Landing during a trick while
  /// not rising kills the skater.
  /// </summary>
  public virtual void OnTouchGround()
  {
    if(stats.onGround) return;
    if(sessionState == SessionState.LOST) return;
    
    stats.onGround = true;
    stats.jumping = false;
    leaveGroundPoint = Vector3.zero;
    stats.offGroundTime = 0;
    Game.stage.FinishTricks();
    actions.ClearCombo();
    
    if(sessionState != SessionState.SLEEPING) {
      if(stats.grinding == true) actions.Grinding();
      else if(stats.speeding == true) actions.Speeding();
      else actions.Land();
    }
    
    if(sessionState == SessionState.FINISHED) 
      stats.disableControls = true;
    
    if(stats.tricking == true && rigidbodyCache.velocity.y <= 0) StartCoroutine(Die());    
    if(Game.state == GameState.RUNNING && sessionState == SessionState.RUNNING) fx.soundLanding.PlayOneShot(); 
  }

  /// <summary>
  /// Stores where the skater left the ground and ends any grind. The flying action plays only when
  /// the departure was not a jump.
  /// </summary>
  public virtual void OnLeaveGround()
  {    
    if(!stats.onGround) return;
    stats.onGround = false;
    leaveGroundPoint = transformCache.position;
    GrindFinish();
    if(!stats.jumping && sessionState != SessionState.SLEEPING) actions.Flying();    
  }

  public virtual void OnCollisionEnter()
  {
    if(sessionState == SessionState.RUNNING) fx.RaiseDust();
  }
      
  /// <summary>
  /// The first walk on a sleeping skater is what starts the session.
  /// </summary>
  public virtual void OnBeginWalk()
  {
    if(sessionState == SessionState.FINISHED) return;
    if(stats.walking) return;
    
    stats.walking = true;
    
    if(sessionState == SessionState.SLEEPING) 
      StartCoroutine(StartSession());
  }
  
  /// <summary>
  /// Stopping after a finish is what completes the stage. It awards the finish, plays the
  /// celebration and freezes the body.
  /// </summary>
  public virtual void OnStopWalk()
  {  
    if(!stats.walking) return;
    
    stats.walking = false;
    
    if(sessionState == SessionState.FINISHED)
    {
      Game.stage.AddFinishStage();
      actions.Celebrate();
      rigidbodyCache.isKinematic = true;  
      Game.NotifyStageFinish();    
    }
  }

  /// <summary>
  /// Guarded by the flag, so the cloud award, UI and sound run once per climb until ExitAboveClouds
  /// clears it. Exiting also resets the height award level.
  /// </summary>
  public virtual void EnterAboveClouds()
  {
    if(stats.aboveClouds) return;    
    stats.aboveClouds = true;    
    Game.stage.AddTouchTheClouds();
    Game.ui.ShowTouchTheClouds();    
    StatsManager.achievements.Increase("touch_clouds", 3.34f);           
    fx.BlowCloudCookies();
    fx.soundSky.Play(1, false);
  }

  public virtual void ExitAboveClouds()
  {
    if(!stats.aboveClouds) return;
    stats.aboveClouds = false;
    Game.ui.HideTouchTheClouds();
    fx.BlowCloudCookies();
    Tweener.VolumeTo(fx.soundSky.source, 0, 1, Curve.LINEAR);
    stats.aboveCloudsLevel = 0;
  }

  public virtual void GrindStart()
  {
    if(stats.grinding) return;
    stats.grinding = true;
    actions.Grinding();
    fx.StartEmitSparks();
  }

  /// <summary>
  /// Restores flying or walking only when no trick is running, so a trick animation is not
  /// overridden.
  /// </summary>
  public virtual void GrindFinish()
  {    
    if(!stats.grinding) return;
    stats.grinding = false;
    fx.StopEmitSparks();
    if(stats.tricking) return;
    if(!stats.onGround) actions.Flying(); else actions.Walking();
  }
  
  /// <summary>
  /// Entering the quarter begins the slowed super-trick window. StartSuperTrickTime ignores repeats
  /// while a window is open.
  /// </summary>
  public virtual void EnterQuarter()
  {    
    if(stats.inQuarter) return;
    stats.inQuarter = true;    
    StartCoroutine(StartSuperTrickTime());
  }

  public virtual void ExitQuarter()
  {
    if(!stats.inQuarter) return;
    stats.inQuarter = false;            
  }
  
  /// <summary>
  /// Ignored before the session has finished. flatPosition is captured only on the first entry.
  /// </summary>
  public virtual void EnterQuarterFlat(Vector3 flatPosition)
  {
    if (sessionState != SessionState.FINISHED) return;
    if(stats.inQuarterFlat) return;
    this.flatPosition = flatPosition;
    stats.inQuarterFlat = true;
  }

  public virtual void ExitQuarterFlat()
  {
    if (!stats.inQuarterFlat) return;
    stats.inQuarterFlat = false;    
  }
  
  public virtual void OnAscendInAirStart(){ stats.ascendingInAir = true; }  
  public virtual void OnAscendInAirFinish() {  stats.ascendingInAir = false; }
  
  /// <summary>
  /// Slows the game and audio pitch for the trick window. The wait is multiplied by Time.timeScale,
  /// and WaitForSeconds counts scaled time, so at a steady scale the window lasts about
  /// superTrickInterval seconds of real time.
  /// </summary>
  public virtual IEnumerator StartSuperTrickTime()
  {
    if(stats.superTrickTimeEnabled == true) yield break;
    stats.superTrickTimeEnabled = true;
    DollarHandler.Enable();
    fx.ShowSuperTrickScreen();      
    Game.ChangeTimeScale(0.2F);    
    SoundFX.instance.SetPitch(0.5f);
    SoundFX.Get("TrickSlow").PlayOneShot();
    SoundFX.Get("SlowDown").PlayOneShot();

    if(PurchaseSettings.autoSuperTrick) actions.DoTheSuperTrick();

    yield return new WaitForSeconds(SkaterConfig.superTrickInterval * Time.timeScale);
    FinishSuperTrickTime();
  }

  /// <summary>
  /// Guarded by its flag so the timed end and any other caller restore time and pitch only once. It
  /// also counts consecutive finishes without a super trick and resets the count when one was done.
  /// </summary>
  public virtual void FinishSuperTrickTime()
  {
    if(stats.superTrickTimeEnabled == false) return;
    stats.superTrickTimeEnabled = false;
    if(stats.superTrickDone == false) {
      fx.HideSuperTrickScreen();
      Dreamland.session.numFinishesWithoutSuperTrick++;
    } else {
      Dreamland.session.numFinishesWithoutSuperTrick = 0;
    }
    DollarHandler.Disable();
    Game.ChangeTimeScale(1);    
    SoundFX.instance.SetPitch(1);
    SoundFX.Get("SpeedUp").PlayOneShot(0.3f);
  }
  
  /// <summary>
  /// Raises the cap by 30 and applies it immediately, then pushes with power times 10000. Update
  /// calls StopImpulse after one second, which returns the cap to base speed and not to its earlier
  /// value.
  /// </summary>
  public virtual void Impulse(Vector3 power)
  {
    if(stats.preparingCelebration) return;
    maxSpeedX += 30;
    lerpSpeedX = maxSpeedX;
    rigidbodyCache.AddForce(power * 10000);
    fx.soundImpulse.PlayOneShot();
    fx.ShowTrail(1);
    stats.impulsing = true;
    impulseTime = Time.time + 1;
  }

  public virtual void StopImpulse()
  {
    if(!stats.impulsing) return;
    stats.impulsing = false;
    maxSpeedX = SkaterConfig.baseSpeed;
  }

  /// <summary>
  /// Adds 10 to the cap for 0.4 scaled seconds, then sets it back to base speed. An overlapping
  /// impulse or boost therefore ends at base speed too.
  /// </summary>
  public virtual IEnumerator Booster()
  {
    rigidbodyCache.AddForce(Vector3.right * 60, ForceMode.Impulse);    
    maxSpeedX += 10;
    lerpSpeedX = maxSpeedX;
    fx.soundImpulse.PlayOneShot();
    fx.ShowTrail(2);
    yield return new WaitForSeconds(0.4f);
    maxSpeedX = SkaterConfig.baseSpeed;
  }

  public virtual void Brake()
  {
    if(stats.preparingCelebration) return;    
    // The force opposes the current velocity in proportion to it, so faster skaters get a stronger
    // braking push.
    rigidbodyCache.AddForce(-rigidbodyCache.velocity * 100, ForceMode.Acceleration);
    fx.soundCrash.PlayOneShot();
    fx.StartCoroutine(fx.ShowFailOverlay());
    Game.mainCamera.Shake();
  }
  
  public virtual void AddCoin()
  {
    Game.stage.AddCoin();
    StatsManager.achievements.Increase("coins_500", 0.2f);
    StatsManager.achievements.Increase("coins_1000", 0.1f);
    StatsManager.achievements.Increase("coins_5000", 0.02f);
    // Exact equality, so the coins_60 award fires on the call that makes the stage total 60.
    if(Game.stage.stats.coins == 60)
      StatsManager.achievements.Done("coins_60");
    fx.soundCoin.PlayOneShot();
  }
  
  /// <summary>
  /// Ignored once lost. The crash sound plays 0.9 scaled seconds after the loss starts.
  /// </summary>
  public virtual IEnumerator Die()
  {
    if (sessionState == SessionState.LOST) yield break;
    Game.mainCamera.Shake();
    actions.Drop();
    fx.StopEmitSparks();
    StartCoroutine(Lose());
    yield return new WaitForSeconds(0.9F);    
    fx.soundLost.PlayOneShot();
  }
    
  /// <summary>
  /// Stops every coroutine on this component before destroying the object, so no timed step runs
  /// against the destroyed skater.
  /// </summary>
  public virtual void Dispose(){    
    actions = null;    
    StopAllCoroutines();    
    Destroy(gameObject);     
  }
  
  /// <summary>
  /// Freezes input and physics together. Unlock undoes both.
  /// </summary>
  public virtual void Lock(){
    stats.disableControls = true;
    rigidbodyCache.isKinematic = true;
  }
  
  public virtual void Unlock(){
    stats.disableControls = false;
    rigidbodyCache.isKinematic = false;
  }
  
}
