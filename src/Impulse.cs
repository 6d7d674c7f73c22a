/*
 * One-shot boost pad: the first skater contact pushes the skater along the pad's right axis, then
 * the pad hides with particles. It re-arms after 3 seconds only if the skater is still running and
 * not on a quarter pipe. A Reset message restores it.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("DreamlandGame/Impulse")]
[System.Serializable]
public class Impulse : MonoBehaviour 
{
    public GameObject impulseImg;
    public bool hasImpulsed;
    public Transform transformCache;
    public ParticleEmitter emitter;

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (Game.skater.sessionState == SessionState.LOST) return;
        // No boost is given while the skater is preparing a celebration.
        if (Game.skater.stats.preparingCelebration) return;

        if (collider == Game.skater.colliderCache)
        {
            // hasImpulsed is set in Explode, before its first yield, so a second contact in the
            // same burst gets no boost.
            if ( !hasImpulsed )
            {
                Game.skater.Impulse(transformCache.right);
                StartCoroutine(Explode());
            }
        }
    }

    public virtual IEnumerator Explode()
    {
        hasImpulsed = true;
        emitter.Emit(20);

        GOTools.Hide(impulseImg);

        // The state is checked before the wait and again in Recover after it, so the pad stays
        // used if the run ends or the skater enters a quarter pipe in between.
        if (Game.skater.sessionState != SessionState.RUNNING || Game.skater.stats.inQuarter) yield break;
        yield return new WaitForSeconds(3);

        Recover();
    }

    public virtual void Recover()
    {
        if (Game.skater.sessionState != SessionState.RUNNING || Game.skater.stats.inQuarter) return;
        
        Reset();
    }

    public virtual void Reset()
    {
        hasImpulsed = false;
        GOTools.Show( impulseImg );
        // The pad is marked static again after re-arming.
        GOTools.SetStatic(gameObject, true);
    }
} 
