/*
 * Describes one purchasable item built from a config Hashtable and keeps its bought state as 0 or
 * 1 in PlayerPrefs under a key derived from its id. The constructor loads that state immediately,
 * and Buy and Reset write it back.
 */
using UnityScript.Lang;

[System.Serializable]
public class PurchaseItem
{
	public string id;
	public string storeId;
	public string price;
	public string title;
	public string description;
	public string purchaseMessage;
	public string icon;
	public bool availableForAndroid;
	public int sold;
	public int stageIndex;

	public PurchaseItem( System.Collections.Hashtable config )
	{
		this.id			= (string)config["id"];
		this.storeId	= (string)config["storeId"];
		this.price		= (string)config["price"];
		this.title		= (string)config["title"];
		this.description= (string)config["description"];
		this.icon		= (string)config["icon"];
		this.purchaseMessage= (string)config["purchaseMessage"];
		// True only when the config value is the string "yes"; a missing value gives false.
		this.availableForAndroid = "yes".Equals( config["availableForAndroid"] );
		this.Load();
	}

	public virtual void Buy()
	{
		 this.sold = 1;
		 this.Save();
	}

	public virtual void Save()
	{
		UnityEngine.PlayerPrefs.SetInt( this.GetKey(), this.sold );
	}

	public virtual void Load()
	{
		// PlayerPrefs.GetInt returns 0 when the key is absent, so a never-bought item reads as not
		// sold.
		this.sold 		=  UnityEngine.PlayerPrefs.GetInt( this.GetKey() );
	}

	public virtual string GetKey()
	{
		return "PurchaseItem-"+this.id;
	}

	public virtual void Reset()
	{
		this.sold = 0;
		UnityEngine.PlayerPrefs.SetInt( this.GetKey(), this.sold );
	}

	public virtual bool Sold()
	{
		return this.sold == 1;
	}

}
