/*
 * Trigger volume that finishes the session when the skater's collider enters it, unless the run is
 * already lost.
 */
using UnityEngine;

[AddComponentMenu("DreamlandGame/FinishPoint")]
[System.Serializable]
public class FinishPoint : MonoBehaviour 
{  
    private bool reseted = false;

    public virtual void Awake()
    {
        useGUILayout = false;
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (Game.skater.sessionState == SessionState.LOST) return;

        if (collider == Game.skater.colliderCache) Game.skater.FinishSession();
    }
}
