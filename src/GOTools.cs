/*
 * Static helpers for showing and hiding hierarchies, finding objects and components by name,
 * cloning prefabs from Resources, setting layers and static flags, guarded SendMessage calls and
 * keeping objects across scene loads. Most hierarchy walks go through
 * GetComponentsInChildren(Renderer), so their per-child work touches only objects that carry a
 * Renderer.
 */
using UnityEngine;

[System.Serializable]
public class GOTools {
	
	public static GameObject Show (GameObject gameObject)
	{
		// Activates first because GetComponentsInChildren skips inactive objects. The renderers
		// must be active before they can be found and enabled.
		gameObject.SetActiveRecursively(true);
		Component[] childs = gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer child in childs){
			child.enabled = true;
		}
		return gameObject;
	}
	
	public static GameObject Hide (GameObject gameObject)
	{
		// Renderers are gathered while the hierarchy is still active, for the same reason, so
		// deactivation comes last.
		Component[] childs = gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer child in childs){
			child.enabled = false;
		}
		gameObject.SetActiveRecursively(false);
		return gameObject;
	}
	
	public static GameObject Show (string id)
	{
		// GameObject.Find returns only active objects, so a hidden object is looked up among all objects.
		GameObject gameObject = GameObject.Find(id);
		// If several objects share the name, the last one found wins.
		if (gameObject == null)
			foreach (GameObject hidden in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
				if (hidden.name == id) gameObject = hidden;
		return Show(gameObject);
	}
	
	public static GameObject Hide (string id)
	{
		GameObject gameObject = GameObject.Find(id);
		return Hide(gameObject);
	}
	
	public static void SetLayer (GameObject gameObject, int layer)
	{
		// Only objects that hold a Renderer get the layer. A root or child without a renderer
		// keeps its own layer.
		Component[] childs = gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer child in childs){
			child.gameObject.layer = layer;
		}
	}
	
	public static Component Get (string gameObjectName, string componentName)
	{
		return GameObject.Find(gameObjectName).GetComponent(componentName);
	}
	
	/// <summary>
	/// For objects whose component type has the same name as the object.
	/// </summary>
	public static Component Get (string componentAndObjectName){
		return Get(componentAndObjectName, componentAndObjectName);
	}
	
	public static Component GetFromChild(GameObject gameObject, string childName, System.Type component){
		// Returns the first matching component whose object has the given name, or null. The
		// search includes the root.
		Component[] childs = gameObject.GetComponentsInChildren(component);
		foreach (Component child in childs){
			if(child.gameObject.name==childName){
				return child;
			}
		}
		return null;
	}
	
	public static GameObject FindChild (GameObject gameObject, string name)
	{
		// Only objects that carry a Renderer are searched, so a child of that name without a
		// renderer is not found.
		Component[] childs = gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Component child in childs){
			if(child.gameObject.name==name){
				return child.gameObject;
			}
		}
		return null;
	}
	
	public static GameObject Instantiate (string id)
	{
		GameObject gameObject = Resources.Load(id) as GameObject;
		GameObject instance = Object.Instantiate(gameObject) as GameObject;
		// Copies the prefab's name onto the clone, dropping the "(Clone)" suffix Unity adds.
		instance.name = gameObject.name;
		return instance;
	}
	
	public static Component InstantiateAndGet (string id, string componentName)
	{
		GameObject instance = GOTools.Instantiate(id);
		return instance.GetComponent(componentName);
	}
	
	public static Component InstantiateAndGet (GameObject gameObject, string componentName)
	{
		GameObject instance = Object.Instantiate(gameObject) as GameObject;
		return instance.GetComponent(componentName);
	}
	
	public static void Destroy (string id)
	{
		GameObject gameObject = GameObject.Find(id);
		Object.Destroy(gameObject);
	}
	
	public static void SetStatic ( GameObject gameObject, bool value )
	{
		Component[] childs = gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer child in childs){
			child.gameObject.isStatic = value;
		}
		gameObject.isStatic = value;
	}
	
	public static void Send (GameObject gameObject, string message, object param)
	{
		if(gameObject!=null && message!=null && message!=string.Empty) gameObject.SendMessage( message, param, SendMessageOptions.DontRequireReceiver );
	}
	
	public static void Send (GameObject gameObject, string message, int param)
	{
		if(gameObject!=null && message!=null && message!=string.Empty) gameObject.SendMessage( message, param, SendMessageOptions.DontRequireReceiver );
	}
	
	public static void Send (GameObject gameObject, string message, float param)
	{
		if(gameObject!=null && message!=null && message!=string.Empty) gameObject.SendMessage( message, param, SendMessageOptions.DontRequireReceiver );
	}
	
	public static void Send (GameObject gameObject, string message)
	{
		// A null argument binds to the object overload, since int and float cannot be null.
		Send(gameObject, message, null);
	}
	
	public static void Retain (GameObject gameObject)
	{
		Object.DontDestroyOnLoad(gameObject);
		// Also keeps the materials of the root and of each renderer in the hierarchy across scene
		// loads.
		if(gameObject.renderer!=null) Object.DontDestroyOnLoad(gameObject.renderer.material);
		Component[] childs = gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer child in childs){
			Object.DontDestroyOnLoad(child.material);
		}
	}
}
