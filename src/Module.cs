/*
 * Track piece that holds start and finish marker objects. On Reset it marks itself static, removes
 * its collider and caches the marker positions into startPoint and finishPoint.
 */
using UnityEngine;

[AddComponentMenu("DreamlandGame/Modules/Module")]
[System.Serializable]
public class Module : MonoBehaviour 
{
    public static Module current;

    public bool isVisible;

    public GameObject moduleStart;
    public GameObject moduleFinish;

    public bool    dontShowGapWarn = false;
    /// <summary>
    /// Filled only by Reset, and each one only when its marker is assigned; otherwise it keeps its
    /// previous value.
    /// </summary>
    [System.NonSerialized] public Vector3 startPoint;
    [System.NonSerialized] public Vector3 finishPoint;

    private bool reseted = false;

	public virtual void Awake()
    {
        useGUILayout = false;
    }

    public virtual void Reset()
    {
        reseted = true;

        GOTools.SetStatic(gameObject, true);
        // Destroying the collider is deferred by Unity to the end of the frame, and a later Reset
        // has no collider left to remove.
        Destroy(collider);

        if (moduleStart  != null) startPoint  = moduleStart .transform.position;
        if (moduleFinish != null) finishPoint = moduleFinish.transform.position;
    }
}
