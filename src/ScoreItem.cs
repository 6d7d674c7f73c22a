/*
 * A named numeric score that converts to and from "id|value" text.
 */
using UnityEngine;

[System.Serializable]
public class ScoreItem {
	public string id;
	public float value;
	public bool inverse;
	
	public ScoreItem(string id){
		this.id = id;
		value = 0;
	}
	
	public virtual void Increase (float amount){
		value+=amount;
	}
	
	public virtual void Decrease (float amount){
		value-=amount;
	}
	
	public override string ToString(){
		return id+"|"+value;
	}
	
	public static ScoreItem FromString(string str){
		// Splits at the first "|", so "coins|12.5" gives id "coins" and value 12.5. Text without
		// "|" makes Substring throw.
		int index = str.IndexOf("|");
		string id = str.Substring(0,index);
		string val = str.Substring(index+1, str.Length-index-1);
		ScoreItem item = new ScoreItem(id);
		item.value = float.Parse(val);
		return item;
	}
	
	public virtual void Reset () {
		value = 0;
	}
}
