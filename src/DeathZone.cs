/*
 * Trigger volume that ends the run when the skater's body collider enters it, unless the run is
 * already lost.
 */
using UnityEngine;

[AddComponentMenu("DreamlandGame/DeathZone")]
[System.Serializable]
public class DeathZone : MonoBehaviour 
{  
    private bool reseted = false;

    public virtual void Awake()
    {
        useGUILayout = false;
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (Game.skater.sessionState == SessionState.LOST) return;

        // The Lose coroutine runs on the skater, so it keeps running after this zone's part is
        // over.
        if (collider == Game.skater.colliderCache) Game.skater.StartCoroutine(Game.skater.Lose());
    }
}
