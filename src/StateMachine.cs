/*
 * Tracks a named current state with transition rules. Add maps an id to the states it may be
 * entered from, and an empty list means any state. Set obeys those rules, ForceSet ignores them,
 * and ToBase returns to @base only from the given state. Every change records previous and sends
 * onUpdate with the new id to receiver.
 */
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang.Runtime;
using System.Collections;
using Boo.Lang;
using System;

[System.Serializable]
public class StateMachine{
	public string @base;
	public string current;
	public string previous;
	public Hashtable states;
	public GameObject receiver;
	public string onUpdate;

	public StateMachine(){
		states = new Hashtable();
	}

	public virtual void Add(string id, string[] from){
		states.Add(id, from);
	}

	public virtual void Set(string id){
		if(current == id) return;
		// The id must have been added with Add first.
		string[] froms = (states[id] as string[]);
		if(froms.Length == 0){
			DefineState(id);
		} else {
			for(int j = froms.Length; j-- > 0;){
				if(current != froms[j]) continue;
				DefineState(id);
			}
		}
	}

	public virtual void ForceSet(string id){
		if(current == id) return;
		DefineState(id);
	}

	public virtual void ToBase(string id){
		if(current == @base) return;
		if(current != id) return;
		DefineState(@base);
	}
	
	private void DefineState(string id)
	{
		previous = current;
		current = id;
		receiver.SendMessage(onUpdate, current, SendMessageOptions.DontRequireReceiver);
	}
}
