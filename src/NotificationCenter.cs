/*
 * Named broadcast hubs: each center registers itself in the static centers table under its id and
 * messages GameObjects keyed by their name. Creating a second center with an existing id throws
 * from Hashtable.Add. GetCenter returns null for an unknown id.
 */
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class NotificationCenter
{
	public string id;
	public Hashtable receivers;
	public static Hashtable centers = new Hashtable();
	public static NotificationCenter main = new NotificationCenter("main");
	public NotificationCenter(string id)
	{
		receivers = new Hashtable();
		this.id = id;
		centers.Add(id, this);
	}
	public static NotificationCenter GetCenter(string id)
	{
		return centers[id] as NotificationCenter;
	}
	public virtual void AddReceiver(GameObject gameObject)
	{
		// Removing first lets a re-added name replace its entry. Two different objects with the
		// same name cannot both be registered.
		receivers.Remove(gameObject.name);
		receivers.Add(gameObject.name, gameObject);
	}
	public virtual void RemoveReceiver(string name)
	{
		receivers.Remove(name);
	}
	public virtual void RemoveReceiver(GameObject gameObject)
	{
		RemoveReceiver(gameObject.name);
	}
	public virtual GameObject GetReceiver(string name)
	{
		return receivers[name] as GameObject;
	}
	public virtual void Notify(string message, object param)
	{
		// Receivers are copied out first, so a handler that adds or removes receivers does not
		// change the table while it is being enumerated.
		var array = new Array();
        foreach (var e in receivers.Values)
        {
            if(RuntimeServices.EqualityOperator(e, null))
                continue;
			array.Push(e);
		}
        foreach (GameObject e  in array)
            e.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
		array = null;
	}
	public virtual void Notify(string message)
	{
		Notify(message, null);
	}
}
