/*
 * Obstacle that kills the skater and plays a net sound when the board collider, not the body
 * collider, enters its trigger during a run that is not lost.
 */
using UnityEngine;

[AddComponentMenu("DreamlandGame/Modules/Net")]
[System.Serializable]
public class Net : MonoBehaviour
{
	public virtual void Awake()
    {
        useGUILayout = false;
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (Game.skater.sessionState == SessionState.LOST) return;

        if (collider == Game.skater.colliderSkateCache)
        {
            Game.skater.StartCoroutine(Game.skater.Die());
            SoundFX.Get("Net").PlayOneShot();
        }
    }
}
