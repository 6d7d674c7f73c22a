/*
 * Holds the skater's particles, trail, sounds and overlays, fetched by name in Start. StageStart
 * launches a loop that, every 0.2 s, advances the trail-shrink tween, starts hiding an expired
 * trail, and plays footstep and grind sounds. ShowTrail and HideTrail share trailShown, trailTime
 * and floatTween, and a HideTrail that finds the trail shown again after its wait leaves it alone.
 * The other methods are one-shot effects: dust, cloud puffs, the fail overlay flash and a
 * rate-limited voice response.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("IxriLix/SkaterFX")]
public class SkaterFX : MonoBehaviour
{
	// MonoBehaviour shortcuts cache
	public Transform transformCache;
	public Rigidbody rigidbodyCache;
	
	// Components from the skater
	public Skater skater;
	
	// Particles
	public ParticleEmitter dustSmoke;
	public ParticleEmitter cloudCookie;
	public ParticleEmitter sparks;
	
	// Trail
	public TrailRenderer impulseTrail;
	public Material impulseTrailMaterial;
	public ParticleEmitter impulseSparks;
	
	// Tweens
	public FloatTween floatTween;
	
	// Sounds
	public SoundItem soundCoin;
	public SoundItem soundImpulse;
	public SoundItem soundTail;
	public SoundItem soundLanding;
	public SoundItem soundGrind;
	public SoundItem soundSky;
	public SoundItem soundBeginWalk;
	public SoundItem soundTrick;
	public SoundItem soundCrash;
	public SoundItem soundCrash2;
	public SoundItem soundRun1;
	public SoundItem soundRun2;
	public SoundItem soundLost;
	/// <summary>
	/// Time.time after which the next footstep may play.
	/// </summary>
	public float soundRunCount;
	
	public SuperTrickScreen superTrickScreen;
	
	public TweenableGameObject failOverlay;
	SoundItem[] bobResponses;
	/// <summary>
	/// Earliest time for the next voice response, 20 s after the last one.
	/// </summary>
	float bobResponseTime;
	/// <summary>
	/// Starts at 0, so the first response never picks index 0.
	/// </summary>
	int lastResponse;
	
	bool trailShown;
	float trailTime;
	
	bool updating;
	/// <summary>
	/// Generation counter; each loop remembers its own value and stops once a newer loop has
	/// started.
	/// </summary>
	int updateRun;

	public virtual void Start ()  {
		useGUILayout = false;
		transformCache = transform;
		rigidbodyCache = rigidbody;
		floatTween = new FloatTween();
		floatTween.curve = Curve.SINE_IN;
		
		
		skater = gameObject.GetComponent("Skater") as Skater;
		
		dustSmoke = GOTools.Get("DustSmoke", "ParticleEmitter") as ParticleEmitter;
		dustSmoke.emit = false;
		
		cloudCookie = GOTools.Get("CloudCookie", "ParticleEmitter") as ParticleEmitter;
		cloudCookie.emit = false;
		
		sparks = GOTools.Get("Sparks", "ParticleEmitter") as ParticleEmitter;
		sparks.emit = false;
		
		impulseTrail = GOTools.Get("ImpulseTrail", "TrailRenderer") as TrailRenderer;
		impulseTrail.time = 0.0f;
		impulseTrail.enabled = false;
		impulseTrailMaterial = impulseTrail.material;
		impulseSparks = GOTools.Get("ImpulseSparks", "ParticleEmitter") as ParticleEmitter;
		impulseSparks.emit = false;
		
		soundCoin = SoundFX.Get("Coin");
		soundImpulse = SoundFX.Get("Impulse");
		soundTail = SoundFX.Get("Tail");
		soundLanding = SoundFX.Get("Land");
		soundGrind = SoundFX.Get("Grind");
		soundSky = SoundFX.Get("Sky");
		soundBeginWalk = SoundFX.Get("BeginWalk");
		soundTrick = SoundFX.Get("Trick");
		
		soundCrash = SoundFX.Get("Crash");
		soundCrash2 = SoundFX.Get("CrashFloor");
		soundLost = SoundFX.Get("Bob-Toma");
		
		soundRun1 = SoundFX.Get("Run1");
		soundRun2 = SoundFX.Get("Run2");
		
		bobResponses = new SoundItem[5];
		bobResponses[0] = SoundFX.Get("Bob-AhMuleque");
		bobResponses[1] = SoundFX.Get("Bob-NossaMalandro");
		bobResponses[2] = SoundFX.Get("Bob-Risada");
		bobResponses[3] = SoundFX.Get("Bob-UHUCurto");
		bobResponses[4] = SoundFX.Get("Bob-UHULongo");
		
		superTrickScreen = GOTools.Get("SuperTrickScreen") as SuperTrickScreen;
		GOTools.Hide(superTrickScreen.gameObject);
		
		failOverlay = GOTools.Get("FailOverlay", "TweenableGameObject") as TweenableGameObject;
		GOTools.Hide(failOverlay.gameObject);
	}
	
	public virtual IEnumerator StartUpdate () {
		if(updating) yield break;
		
		updating = true;
		int run = ++updateRun;
		
		// A loop stopped and started again within its wait ends, so only the newest one runs.
		while(updating && run == updateRun){
			// While shrinking, the tween's current value becomes the trail length.
			if(floatTween.running){
				floatTween.Update();
				impulseTrail.time = floatTween.current;
			}
			
			// HideTrail clears trailShown, so this starts only one hide per ShowTrail.
			if(trailShown && Time.time > trailTime){
				StartCoroutine(HideTrail());
			}
			
			if(skater.stats.velocityMagnitude > 0.1f && Time.time > soundRunCount){
				// The footstep interval is 5 minus speed, clamped to 0–0.3 s. Speed 4.8 gives 0.2
				// s, speed 3 gives 0.3 s, and speed 6 gives 0, so a step plays on every 0.2 s
				// pass.
				float time = 5 - skater.stats.velocityMagnitude;
				time = Mathf.Clamp(time, 0, 0.3f);
				
				soundRunCount = Time.time + time;
				
				if( skater.stats.onGround && !skater.stats.grinding ){
					// Run1 plays for about 70% of steps.
					if(Random.value > 0.3f){
						soundRun1.PlayOneShot(0.7f);
					}else{
						soundRun2.PlayOneShot(0.7f);
					}
				}
				
			}
			
			if(skater.stats.grinding){
				soundGrind.PlayOneShot(1);
			}
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	public virtual void StopUpdate () {
		updating = false;
	}
	
	public virtual void StageStart () {
		// A zero-length shrink hides any trail left from before the loop starts.
		StartCoroutine(HideTrail(0));
		StartCoroutine(StartUpdate());
	}

	public virtual void StageFinish (){
	}
	
	public virtual void StageLost () {
		StartCoroutine( HideTrail() );
	}

	public virtual void StartEmitSparks (){
		sparks.emit = true;
	}
	
	public virtual void StopEmitSparks () {
		sparks.emit = false;
	}
	
	float raiseDustTimeCount;
	
	public virtual void RaiseDust () {
		if(Time.time < raiseDustTimeCount) return;
		
		// Dust rises at most once per second.
		raiseDustTimeCount = Time.time + 1.0f;
		
		Vector3 velocity = rigidbodyCache.velocity;
		
		dustSmoke.transform.rotation = Quaternion.FromToRotation(Vector3.up, skater.groundNormal);
		
		Vector3 rndVelocity = dustSmoke.rndVelocity;
		rndVelocity.x = velocity.x * 0.3f;
		rndVelocity.y = velocity.y * 0.1f;
		dustSmoke.rndVelocity = rndVelocity;
		
		// Particle count is 5 plus 5 times the vertical speed, capped at 20: vy -2 gives 15, and
		// vy -4 gives 25, cut to 20.
		int emitCount = (int)(5 + Mathf.Abs(velocity.y) *5);
		if(emitCount > 20) emitCount = 20; 

		dustSmoke.Emit( emitCount );
	}


	public virtual void BlowCloudCookies()  {
		Vector3 velocity = rigidbodyCache.velocity;

		cloudCookie.worldVelocity = velocity * 0.05f;
		
		Vector3 pos = cloudCookie.transform.position;
		// Only the x position follows the skater.
		pos.x = skater.transformCache.position.x;
		cloudCookie.transform.position = pos;

		cloudCookie.Emit( 50 );
	}

	public virtual void ShowTrail ( float time ) {
		trailShown = true;
		// Finishing the tween stops any shrink in progress, so it cannot overwrite the new
		// 2-second trail.
		floatTween.Finish();
		GOTools.Show(impulseTrail.gameObject);
		impulseTrail.time = 2.0f;
		impulseSparks.emit = true;
		trailTime = Time.time + time;
	}
	
	public virtual IEnumerator HideTrail () {
		StartCoroutine(HideTrail(1.0f));
		yield break;
	}
	
	/// <summary>
	/// Shrinks the trail from its current length to 0 over the given time. If ShowTrail ran during
	/// the wait, it returns; otherwise it stops the sparks and sets the length to 0.
	/// </summary>
	public virtual IEnumerator HideTrail ( float time ) {
		trailShown = false;
		
		floatTween.from = impulseTrail.time;
		floatTween.to = 0;
		floatTween.time = time;
		floatTween.Start();

		yield return new WaitForSeconds(time);
		if(trailShown) yield break;
		
		floatTween.Finish();
		impulseSparks.emit = false;
		impulseTrail.time = 0.0f;
	}
	
	public virtual void ShowSuperTrickScreen () {
		superTrickScreen.Show();
	}
	
	public virtual void HideSuperTrickScreen () {
		superTrickScreen.Hide();
	}
	
	public virtual void SuperTrickDone () {
		superTrickScreen.StartCoroutine(superTrickScreen.ShowImage());
	}

	public virtual IEnumerator ShowFailOverlay (){
		GOTools.Show(failOverlay.gameObject);

		failOverlay.AlphaTo( 0, 0, Curve.LINEAR );
		failOverlay.AlphaTo( 0.3f, 0.1f, Curve.LINEAR );
		// The fade-out starts 0.3 s after the overlay is shown.
		yield return new WaitForSeconds(0.3f);
		StartCoroutine( HideFailOverlay() );
	}

	public virtual IEnumerator HideFailOverlay (){
		failOverlay.AlphaTo( 0, 0.1f, Curve.LINEAR );
		yield return new WaitForSeconds(0.1f);
		GOTools.Hide(failOverlay.gameObject);
	}
	
	public virtual void PlayRandomResponse () {
		if(Game.state != GameState.RUNNING) return;
		// Responses play only while the game runs, at most once per 20 s.
		if(Time.time < bobResponseTime) return;
		bobResponseTime = Time.time + 20.0f;
		
		var responseIndex = Random.Range(0, bobResponses.Length);

		// Re-rolls until the clip differs from the previous one, so the same response never plays
		// twice in a row.
		while(responseIndex == lastResponse){
			responseIndex = Random.Range(0, bobResponses.Length);
		}
		
		bobResponses[ responseIndex ].PlayOneShot(1);
		
		lastResponse = responseIndex;
	}
	
	public virtual void Reset (){
		StopEmitSparks();
		HideSuperTrickScreen();
		StartCoroutine( HideTrail() );
	}
}
