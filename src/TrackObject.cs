/*
 * One object placed on a track: an id, a 2D position, a rotation and a scale.
 */
using UnityEngine;

[System.Serializable]
public class TrackObject{
	
	public string id;
	
	public float posX;
	
	public float posY;
	
	public float rotation;
	
	public float scale;
}
