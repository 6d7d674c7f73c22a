/*
 * Coin pickups: when the skater's collider enters a coin's trigger, the coin starts following the
 * skater each physics step and pulls closer until it is within 0.3 units. Catch then credits the
 * skater, hides the image and bursts particles. StartFollow, FixedUpdate, Catch and Reset share
 * the following and got flags, which gate every stage so each coin is credited at most once per
 * run. A track-wide Reset message puts a followed coin back where it started.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("DreamlandGame/Coin")]
[System.Serializable]
public class Coin : MonoBehaviour 
{
    /// <summary>
    /// Count of this coin as authored; none of the shown methods read it, and Catch credits the
    /// skater through AddCoin with no argument.
    /// </summary>
    public int value = 1;

    public GameObject      image;
    public ParticleEmitter emitter;
    public TrailRenderer   trail;

    /// <summary>
    /// Position when following began; Reset moves the coin back here.
    /// </summary>
    private Vector3 originalPosition;
    
    private Transform transformCache;
    private Transform imageTransformCache;
    private SphereCollider colliderCache;
    /// <summary>
    /// Trigger radius as authored, kept so Reset can undo the 0.2 set in StartFollow.
    /// </summary>
    private float originalRadius;

    private float followTime;
    private Vector3 followStartPosition;
    private Vector3 followEndPosition;

    private float followModifier;
    private float followLerp;

    private bool following;
    private bool got;

    /// <summary>
    /// Per-axis offset added on each followed step; it persists between steps and only Reset sets
    /// it back to zero.
    /// </summary>
    private float accelerationX;
    private float accelerationY;

    private Vector3 acceleration;

    private float timeStart;
    private float timeCurrent;

    public virtual void Awake()
    {
        useGUILayout = false;
        originalPosition = Vector3.zero;
        // The coin only needs overlap events, not physical contact, and Awake assumes the attached
        // collider is a SphereCollider.
        collider.isTrigger = true;
        colliderCache = collider as SphereCollider;
        originalRadius = colliderCache.radius;
        transformCache = transform;
    }

    public virtual void OnUpdate() {}

    public virtual void FixedUpdate()
    {
        // Caught coins and coins nobody has touched do nothing here; the checks below repeat these
        // conditions.
        if (got) return;
        if (!following) return;

        // When the run is lost mid-follow the coin vanishes with particles but the skater gets no
        // credit.
        if (Game.skater.sessionState == SessionState.LOST && following && !got)
        {
            got = true;
            GOTools.Hide(image);
            emitter.Emit(20);
        }
        else if (following && !got)
        {

            followEndPosition = Game.skater.transformCache.position;

            // Game.Start sets fixedDeltaTime to 0.005, so each step adds 0.005 to each axis
            // offset, toward the skater on that axis.
            float timeElapsed = Time.fixedDeltaTime;
            float signalX     = -1;
            float signalY     = -1;

            // Get on the right signal...
            if (followEndPosition.x > transformCache.position.x)
                signalX = 1;

            if (followEndPosition.y > transformCache.position.y)
                signalY = 1;
        
            float distance = Vector3.Distance(transformCache.position, followEndPosition);

            Vector3 from = transformCache.position;

            // Worked numbers: after 100 steps moving right, accelerationX is 0.5, so the coin is
            // pushed 0.5 units before the 2.5% lerp (0.005 × 5) pulls it toward the skater.
            accelerationX += (1 * timeElapsed) * signalX;
            accelerationY += (1 * timeElapsed) * signalY;

            from.x += accelerationX;
            from.y += accelerationY;

            transformCache.position = Vector3.Lerp(from, followEndPosition, timeElapsed * 5f);

            // Catch is started again on later steps while close, but its got check makes the
            // repeats end at once.
            if (distance < 0.3f) StartCoroutine(Catch());
        }
    }

    /// <summary>
    /// Alternative follow step with bounded offsets; the shown code never calls it.
    /// </summary>
    public virtual void FollowUpdate()
    {
        followEndPosition = Game.skater.transformCache.position;

        float timeElapsed = Time.fixedDeltaTime;
        float signalX     = -1;
        float signalY     = -1;

        // Get on the right signal...
        if (followEndPosition.x > transformCache.position.x)
            signalX = 1;

        if (followEndPosition.y > transformCache.position.y)
            signalY = 1;

        float distance = Vector3.Distance(transformCache.position, followEndPosition);

        float distX = followEndPosition.x - transformCache.position.x;
        float distY = followEndPosition.y - transformCache.position.y;

        Vector3 from = transformCache.position;

        // Each axis offset is capped by the remaining distance on that axis, with a floor of 0.15.
        // When the skater is behind on an axis, the negative distance clamps to 0.15. Example:
        // distX = 2 allows up to ±2, and distX = -0.1 allows ±0.15.
        float maxDistanceX = Mathf.Clamp(distX, 0.15f, 999);
        float maxDistanceY = Mathf.Clamp(distY, 0.15f, 999);

        accelerationX = Mathf.Clamp(accelerationX + (timeElapsed * signalX), -maxDistanceX, maxDistanceX);
        accelerationY = Mathf.Clamp(accelerationY + (timeElapsed * signalY), -maxDistanceY, maxDistanceY);

        from.x += accelerationX;
        from.y += accelerationY;

        transformCache.position = from;
        transformCache.position = Vector3.Lerp(transformCache.position, followEndPosition, timeElapsed * 2f);

        if (distance < 0.3f) StartCoroutine(Catch());
    }
    
    public virtual void OnTriggerEnter (Collider collider)
    {
        // Guards against a second trigger restarting a follow already in progress.
        if (following || got) return;
        if (Game.skater.sessionState == SessionState.LOST) return;
        if (collider == Game.skater.colliderCache && !got && !following) 
        {
            StartFollow();
        }
    }

    public virtual void StartFollow()
    {
        if (following) return;

        originalPosition = transformCache.position;
        following = true;
        enabled = true;
        // The collider is shrunk and disabled so no further trigger entries arrive while
        // following.
        colliderCache.radius = 0.2f;
        colliderCache.enabled = false;

        followModifier = 1;
        followLerp     = 5f;
        followTime     = Time.time + 0.2f;
        followStartPosition = transformCache.position;

        timeStart = Time.time;

        trail.enabled = true;
    }

    /// <summary>
    /// Runs on the track-wide Reset broadcast, so a coin taken before a restart is back where the
    /// track placed it.
    /// </summary>
    public virtual void Reset()
    {
        // Coins never followed are already in place, so Reset leaves them alone.
        if (!following) return;

        following = got = false;
        transformCache.position = originalPosition;
        GOTools.Show(image);
        colliderCache.radius = originalRadius;
        colliderCache.enabled = true;
        trail.enabled = false;
        // Clearing the offsets makes the next follow start from rest.
        accelerationX = accelerationY = 0;
    }

    public virtual IEnumerator Catch()
    {
        // Repeated starts from FixedUpdate or FollowUpdate exit here once got is set.
        if (got || !following) yield break;

        got = true;
        Game.skater.AddCoin();
        GOTools.Hide(image);
        emitter.Emit(10);

        yield return new WaitForSeconds(1);

        // Hide
        if (got) trail.enabled = false;
        // Turning the component off stops FixedUpdate for this coin; Reset does not turn it back
        // on.
        enabled = false;
    }
}
