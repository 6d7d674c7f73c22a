/*
 * Copies the target's world position onto this object every frame, and its forward direction too
 * when faceForward is set.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
	public Transform targetTransform;
	public bool faceForward = false;
	
	private Transform thisTransform;
	
	public virtual void Start ()
	{
		thisTransform = transform;
	}
	
	public virtual void Update ()
	{
		thisTransform.position = targetTransform.position;
		if ( faceForward ) thisTransform.forward = targetTransform.forward;
	}
}
