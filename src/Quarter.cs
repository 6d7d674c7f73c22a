/*
 * Tells the skater it entered a quarter pipe when the board's collider enters this trigger during
 * a run that is not lost.
 */
using UnityEngine;

[AddComponentMenu("DreamlandGame/Modules/Quarter")]
[System.Serializable]
public class Quarter : MonoBehaviour
{  
    public virtual void Awake()
    {
        useGUILayout = false;
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (Game.skater.sessionState == SessionState.LOST) return;

        if (collider == Game.skater.skate.collider)
        {
            Game.skater.EnterQuarter();
        }
    }
}
