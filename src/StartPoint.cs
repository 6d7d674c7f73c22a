/*
 * Start marker for a track; it only turns off GUI layout on wake.
 */
using UnityEngine;

[AddComponentMenu("DreamlandGame/StartPoint")]
[System.Serializable]
public class StartPoint : MonoBehaviour 
{  
    private bool reseted = false;

    public virtual void Awake()
    {
        useGUILayout = false;
    }
}
