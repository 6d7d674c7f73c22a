/*
 * Loads the shop's product list from a resource into a static array and answers queries over it by
 * id. Init must run before any other member, because they all walk that array. The per-item sold
 * state lives in PurchaseItem. Init can clear that state when the Settings flag asks for it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Purchase{
	
	public static PurchaseItem[] items;

	public static void Init(){

        LoadProducts();

		if (Settings.awaysClearPurchases)
			ClearPurchases();
	}

	public static void LoadProducts(){

		// Adding an empty string turns the loaded asset into text, and a missing asset into an
		// empty string.
		string productsText = Resources.Load("Shop/products")+string.Empty;
		UnityScript.Lang.Array products = JSONParse.JSONParse(productsText) as UnityScript.Lang.Array;

        items = new PurchaseItem[products.length];
        for(int i=0;i<products.length;i++){
            // Each array element must be a Hashtable; PurchaseItem reads its fields from it.
            Hashtable p = products[i] as Hashtable;
            items[i] = new PurchaseItem(p);
        }

	}

	public static bool HasOneItemPurchased(){
		foreach (PurchaseItem p in items) {
			if (p.Sold())
				return true;
		}
		return false;
	}

	public static bool IsSold(string id){
		foreach (PurchaseItem p in items) {
			if (p.id == id){
				return p.Sold();
			}
		}
		return false;
	}

	public static PurchaseItem GetItem(string id){
		foreach (PurchaseItem p in items) {
			if (p.id == id){
				return p;
			}
		}
		return null;
	}

	public static void ClearPurchases() {
		foreach (PurchaseItem p in items) {
			p.Reset();
		}
	}

	/// <summary>
	/// The result joins the store ids of sold items, with a semicolon after each one; for example
	/// "a;b;". It is "noPurchases" when nothing has been sold.
	/// </summary>
	public static string GetSoldStoreIds(){

		string ids = string.Empty;
		foreach (PurchaseItem p in items) {
			if (p.Sold()){
				ids += p.storeId;
				ids += ";";	
			}
		}

		if (ids == string.Empty)
			ids = "noPurchases";

		return ids;
	}	
}
