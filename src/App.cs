/*
 * Keeps one App object alive across scene loads and reports when a scene load finishes. Init
 * creates it, or Awake adopts a copy placed in the scene if none exists yet. Load and LoadAdditive
 * raise loadStarted. Update polls Unity's loading flag and then calls LoadComplete, which sends
 * the stored onLoadComplete message to receiver.
 */
using UnityEngine;

[AddComponentMenu("DL/App")]
public class App : MonoBehaviour{
	static public App instance;
	static public GameObject @object;
	public bool loadStarted = false;
	public GameObject receiver;
	public string onLoadComplete;

	static public void Init(){
		if(@object != null) return;
		@object = new GameObject();
		@object.name = "App";
		instance = @object.AddComponent(typeof(App)) as App;
		DontDestroyOnLoad(@object);
	}

	public virtual void Awake(){
		if(@object == null){
			@object = gameObject;
			instance = this;
		}
		useGUILayout = false;
		Application.targetFrameRate = 60;
		Application.runInBackground = false;
	}

	public virtual void Update(){
		if(!Application.isLoadingLevel && loadStarted) LoadComplete();
	}

	public virtual void LoadAdditive(string scene){
		loadStarted = true;
		Application.LoadLevelAdditive(scene);
	}

	public virtual void Load(string scene){
		loadStarted = true;
		Application.LoadLevelAsync(scene);
	}

	public virtual void LoadComplete(){
		loadStarted = false;
		if(receiver == null) return;
		string callbackName = onLoadComplete;
		// The name is cleared before sending, so a callback that sets a new name for the next load
		// keeps it.
		onLoadComplete = string.Empty;
		if(callbackName == string.Empty || callbackName == null) return;
		receiver.SendMessage(callbackName, null, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void _CollectGarbage(){
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
