/*
 * Keeps achievement items keyed by id and stores their progress in PlayerPrefs as one
 * semicolon-joined string under a key built from this set's id. Items are defined first through
 * Add or AddItems. LoadAndSyncLocal then reads saved progress into a temporary set and copies only
 * ratios onto items already defined, so definitions must exist before syncing. Increase and Done
 * advance progress and send one notification, plus an analytics event, to the receiver when an
 * item becomes done.
 */
using UnityScript.Lang;

[System.Serializable]
public class Achievements
{
	public string id;
	/// <summary>
	/// Maps id to AchievementItem; Hashtable enumeration order is not insertion order, so positions
	/// are kept in each item's index.
	/// </summary>
	public System.Collections.Hashtable list;
	public UnityEngine.GameObject receiver;

	public Achievements (string id) {
		this.id		= id;
		this.list 	= new System.Collections.Hashtable (); // all achievements references	
	}

    /// <summary>
    /// Re-adding an existing id overwrites its texts but keeps the same object, so its index and
    /// progress stay. Example: adding "a" then "b" gives indexes 0 and 1, and adding "a" again
    /// still leaves it at 0.
    /// </summary>
    public virtual AchievementItem Add( string id, string title, string description, string icon )
    {
    	var a	= this.Get( id );
    	// only add entry if not exist yet, this is important to keep the MIX-MAX value
    	if( a == null ) a	= new AchievementItem();

    	a.id 			= id;
		a.title 		= title;
		a.description 	= description;
		a.icon 			= icon;
		if( !this.list.ContainsKey( id ) ) a.index = this.list.Count;

		this.list[ a.id ] = a;
		
		return a;
    }

    public virtual AchievementItem Add( string id )
    {
    	// An empty id yields null and adds nothing.
    	if( id == "" )
    		return null;

    	return this.Add( id, "", "", "" );
    }

	public virtual AchievementItem Add( System.Collections.Hashtable config )
	{
    	return this.Add( (string)config["id"], (string)config["title"], (string)config["description"], (string)config["icon"] );
	}

	public virtual void AddItems( Array config )
	{
    	// Each element is cast to Hashtable and read for id, title, description and icon.
    	for( var i=0; i<config.length; i++ )
    	{
			this.Add( config[i] as System.Collections.Hashtable );
    	}
	}

	public virtual AchievementItem Get( string id )
	{
		return this.list[ id ] as AchievementItem;
	}

	/// <summary>
	/// Linear scan over all items; returns null when no item has that index.
	/// </summary>
	public virtual AchievementItem GetByIndex( int index )
	{
		foreach (System.Collections.DictionaryEntry i in this.list) 
		{
			var a 	= i.Value as AchievementItem;

			if( a.index == index )
				return a;
		}
		return null;
	}

	public virtual void SaveLocal()
	{
		var result 	= "";

		foreach (System.Collections.DictionaryEntry i in this.list) 
		{
			var a 	= i.Value as AchievementItem;

			// Every entry gets a trailing ";", so two items produce "x;y;".
			result += a.ToString() + ";";
		}

		UnityEngine.PlayerPrefs.SetString( this.GetKey(), result );
	}

	public virtual void LoadLocal()
	{
		var s 		= UnityEngine.PlayerPrefs.GetString( this.GetKey() );
		
		// Nothing is stored yet, so the list stays as it is.
		if( s == "" || s == null )
			return;

		string[] achievements	= s.Split( new char[] { ";"[0] } );

		// Splitting "x;y;" gives "x", "y" and a last empty piece, which the Length-1 bound skips.
		for (int i=0; i<achievements.Length-1; i++) 
		{
			var a 		= new AchievementItem();
			a.ParseString( achievements[i] );
			// Hashtable.Add throws on a duplicate id, so loading works only into a set without
			// those ids, as LoadAndSyncLocal ensures.
			this.list.Add( a.id, a );
		}
	}
	
	public virtual void LoadAndSyncLocal()
	{
		var lA	= new Achievements( this.id );
		lA.LoadLocal();
		this.Sync( lA );
		lA.Dispose();
		lA	= null;
	}

	/// <summary>
	/// Only ratios are copied, and saved ids with no matching item here are ignored.
	/// </summary>
	public virtual void Sync(Achievements a)
	{
		foreach (System.Collections.DictionaryEntry i in a.list) 
		{
			var savedItem 	= i.Value as AchievementItem;
			var item 	= this.Get( savedItem.id );
			if( item != null )
				item.SetRatio( savedItem.ratio );
		}
	}
	
	public virtual void Reset()
	{
		// Clears the stored string and then resets every in-memory item.
		UnityEngine.PlayerPrefs.SetString( this.GetKey(), "" );
		
		foreach (System.Collections.DictionaryEntry i in this.list) 
		{
			var a 	= i.Value as AchievementItem;
			a.Reset();
		}
	}

	public virtual string GetKey()
	{
		return "Achievements-"+this.id;
	}

	public override string ToString()
	{
		var result 	= this.GetKey();

		foreach (System.Collections.DictionaryEntry i in this.list) 
		{
			var a 	= i.Value as AchievementItem;
			result 	+= "\n" + a.ToString();
		}
		return result;
	}

	public virtual Array GetArray()
	{
		var result 	= new Array();

		foreach ( System.Collections.DictionaryEntry i in this.list) 
		{
			var a 	= i.Value as AchievementItem;
			result.Push( a );
		}
		return result;
	}

	public virtual Array GetChanged()
	{
		var result 	= new Array();

		foreach ( System.Collections.DictionaryEntry i in this.list) 
		{
			var a 	= i.Value as AchievementItem;
			if( a.hasChanged) result.Push( a );
		}
		return result;
	}

	public virtual void Dispose()
	{
		this.list = null;
	}

	public virtual void Increase( string id, float amount )
	{
		var achievement 	= this.Get( id );

		if( achievement == null )
		{
			UnityEngine.Debug.Log( "There is no achievement called " + id );
			return;
		}

		// Finished items take no more progress and are never reported twice.
		if( achievement.hasDone )
		{
			return;
		}
		
		achievement.Increase( amount );

		// Notifies only when this increase moved the item to done.
		if( achievement.hasDone )
			this.NotifyAchievementDone( achievement );
	}

	public virtual void Done( string id )
	{
		var achievement 	= this.Get( id );

		if( achievement == null )
		{
			UnityEngine.Debug.Log( "There is no achievement called " + id );
			return;
		}

		if( achievement.hasDone )
			return;
			
		// Adds 100, which is the ratio GetDoneLength counts as done.
		achievement.Increase( 100 );

		this.NotifyAchievementDone( achievement );
	}

	public virtual void NotifyAchievementDone( AchievementItem item )
	{
		// Without a receiver, neither the message nor the analytics event is sent.
		if( this.receiver == null )
			return;
			
		this.receiver.SendMessage( "OnAchievementDone", item, UnityEngine.SendMessageOptions.DontRequireReceiver );

		// track analytics event for any platform
		Tracker.LogEvent( "unlockAchievement", false, "achievementId:" + item.id + ",levelId:" + Dreamland.selectedStage );
	}

	public virtual int GetLength()
	{
		return this.list.Count;
	}

	public virtual int GetDoneLength()
	{
		var lResult		= 0;

		foreach (System.Collections.DictionaryEntry i in this.list) 
		{
			var a 	= i.Value as AchievementItem;
			// Counts only items whose ratio is exactly 100.
			if( a.ratio == 100 )
				lResult++;
		}
		return lResult;
	}

}
