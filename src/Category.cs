/*
 * Holds the category names as shared static strings, so code can compare against one spelling of
 * each name.
 */
using UnityEngine;

[System.Serializable]
public class Category {

	public static string DEFAULT = "Default";
	public static string MODULE = "Module";
	public static string MODULE_SPECIAL = "ModuleSpecial";
	public static string ITEM = "Item";
	public static string NPC = "NPC";
	public static string DECORATION = "Decoration";
	
}
