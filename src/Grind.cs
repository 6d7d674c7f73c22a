/*
 * Reports grind start and end to the skater when the skater's GameObject begins and stops touching
 * this collider.
 */
using UnityEngine;

[AddComponentMenu("DreamlandGame/Modules/Grind")]
[System.Serializable]
public class Grind : MonoBehaviour
{
	public virtual void Awake()
    {
        useGUILayout = false;
        // Disabled from the start, so no per-frame work runs; only the collision handlers below
        // are defined.
        enabled = false;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject == Game.skater.gameObject) Game.skater.GrindStart();
    }

    public virtual void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject == Game.skater.gameObject) Game.skater.GrindFinish();
    }
}
