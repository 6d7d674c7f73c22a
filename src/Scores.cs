/*
 * Keeps a named set of ScoreItems keyed by id and stores it in PlayerPrefs under "Scores-" plus
 * the set id. The stored form is one string of "id|value" entries, each ending in ";". Load merges
 * saved entries into the current list instead of replacing it. Sync and Append fold another set
 * into this one, keeping the larger value or summing the values. Missing items are created with
 * the other item's inverse flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Scores {
	public string id;
	public Hashtable list;
	
	public Scores (string id) {
		this.id = id;
		list = new Hashtable();
	}
	
	public virtual ScoreItem Add (string id, bool inverse) {
		// If the id already exists this returns null, not the existing item, so callers needing
		// the item must use Get.
		if( Get(id)!=null ) return null;
		ScoreItem item = new ScoreItem(id);
		item.inverse = inverse;
		list[id] = item;
		return item;
	}
	
	public virtual ScoreItem Add (string id) {
		return Add(id, false);
	}
	
	public virtual ScoreItem Add (ScoreItem item) {
		// Unlike the other overloads, this replaces any item with the same id.
		list[item.id] = item;
		return item;
	}
	
	public virtual void AddItems (string str) {
		string[] items = str.Split(";"[0]);
		for (int i = 0; i < items.Length; i++) {
			// The trailing ";" written by Save leaves an empty last piece, which is skipped.
			if(items[i]!=string.Empty){
				Add(ScoreItem.FromString(items[i]));
			}
		}
	}
	
	public virtual ScoreItem Get (string id) {
		// The Hashtable indexer yields null for a missing key, so Get returns null instead of
		// throwing.
		return list[id] as ScoreItem;
	}
	
	public virtual void Save () {
		string str = string.Empty;
		foreach(DictionaryEntry entry in list) {
			ScoreItem item = entry.Value as ScoreItem;
			str += (item.ToString()+";");
		}
		PlayerPrefs.SetString( GetKey(), str );
	}
	
	public virtual void Load () {
		string str = PlayerPrefs.GetString( GetKey() );
		if( str!=string.Empty && str!=null ) AddItems( str );
	}
	
	public virtual string GetKey(){
		return "Scores-"+id;
	}
	
	public override string ToString(){
		string print = GetKey()+"\n";
		foreach(DictionaryEntry entry in list) {
			ScoreItem item = entry.Value as ScoreItem;
			print += (item.ToString()+";");
		}
		return print;
	}
	
	public virtual void Sync (Scores scores) {
		foreach(DictionaryEntry entry in scores.list) {
			ScoreItem c = entry.Value as ScoreItem;
			ScoreItem s = Get(c.id);
			if( s==null ) s = Add(c.id,c.inverse);
			// The higher value wins whatever the inverse flag says.
			if( c.value>s.value ){
				s.value = c.value;
			}
		}
	}
	
	public virtual void Reset () {
		foreach(DictionaryEntry entry in list) {
			ScoreItem item = entry.Value as ScoreItem;
			item.Reset();
		}
	}
	
	public virtual void Append (Scores scores) {
		foreach(DictionaryEntry entry in scores.list){
			ScoreItem c = entry.Value as ScoreItem;
			ScoreItem s = Get(c.id);
			if( s==null ) s = Add(c.id,c.inverse);
			s.value = s.value + c.value;
		}
	}
}
