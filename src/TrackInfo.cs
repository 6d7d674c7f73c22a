/*
 * Describes a track: its name, scenario and targetScore, which defaults to 1000. A static counter
 * hands out "noname-N" ids for unnamed tracks.
 */
using UnityEngine;

[System.Serializable]
public class TrackInfo {
	
	public static int uniqueid;
	
	public string name;
	public string scenario;
	public int targetScore;
	
	
	public TrackInfo(){
		targetScore = 1000;
	}
	
	//Retorna o id do stage
	public virtual string GetId(){
		string id = null;
		
		// Each call on an unnamed track uses up the shared counter, so repeated calls give
		// different ids.
		if (name == string.Empty || name == null){
			id = "noname-"+uniqueid;
			uniqueid++;	
		}else{
			id = name;
		}
		
		return id;
	}
	
	public static string GetUniqueName(){
		string id = "noname-"+uniqueid;
		uniqueid++;	
		return id;
	}
}
