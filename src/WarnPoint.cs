/*
 * Shows the gap warning at this point's position each time the skater's body collider enters its
 * trigger.
 */
using UnityEngine;

[AddComponentMenu("DreamlandGame/WarnPoint")]
[System.Serializable]
public class WarnPoint : MonoBehaviour
{
    private bool reseted;
    private SphereCollider colliderCache;

    public virtual void Awake()
    {
        // The collider is assumed to be a SphereCollider, and the cached value is not read
        // afterward.
        colliderCache = collider as SphereCollider;
        useGUILayout = false;
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (collider != Game.skater.colliderCache) return;
        // No run-state check is made here, so the warning also shows after a loss.
        GapWarn.instance.Show(transform.position);
    }
}
