/*
 * Plays sprite-sheet animations by moving the texture offset of the renderer's material across a
 * grid atlas. Each MovieScene holds a frame range, a rate, a mode and an atlas. SetScene selects a
 * scene by id, scales the texture to one cell and shows its first frame. Play then lets Update
 * advance frames at the scene's rate. Stop also disables the component, so Update does not run
 * again until Play is called.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("DORLABEX/Comps/Movie")]
public class Movie : MonoBehaviour {
	public GameObject receiver;
	public string onComplete;
	public int currentFrame;
	public float frameRate = 30;
	public bool playing;
	public MovieScene[] scenes;
	public string scene;
	private MovieScene currentScene;
	private Material material;
	public float frameWidth;
	public float frameHeight;
	public float nextUpdate;
	public float columns;
	private float frameRateCache;
	private bool updatingFrames;
	public virtual void Awake () {
		useGUILayout = false;
		material = renderer.material;
		// Awake indexes scenes[0], so the array must hold at least one scene.
		SetScene(scenes[0].id);
	}
	
	public virtual void Start () {
		nextUpdate = Time.time+1/frameRate;
		foreach (var scene in scenes)  material.mainTexture = scene.atlas;
		material.mainTexture = currentScene.atlas;
	}
	
	public virtual string GetCurrentSceneId(){
		return currentScene.id;
	}
	
	public virtual void SetScene(string id){
		Stop();
		
		// Selecting the active scene again only rewinds it, keeping its texture settings.
		if( currentScene!=null && id==currentScene.id ){
			GoTo(currentScene.frameStart);
	  	}else{
	  		currentScene=null;
			foreach (var scene in scenes) if( scene.id==id ){
				currentScene = scene;
				break;
			}
			// An unknown id leaves the movie stopped with no current scene, and Update then does
			// nothing.
			if(currentScene==null) return;
			
			material.mainTexture = currentScene.atlas;
			frameWidth = 1f/currentScene.columns;
			frameHeight = 1f/currentScene.rows;
			material.mainTextureScale = new Vector2(frameWidth, frameHeight);
			// A scene rate of 0 or less falls back to the component's frameRate.
			frameRateCache = currentScene.frameRate<=0 ? frameRate : currentScene.frameRate;
			GoTo(currentScene.frameStart);
			nextUpdate = Time.time+1/frameRate;
		}
	}
	
	public virtual void PlayScene(string id){
		SetScene(id);
		Play();
	}
	
	public virtual void Play(){
		playing = true;
		enabled = true;
	}
	
	public virtual void Stop(){
		playing = false;
		enabled = false;
	}
	
	public virtual void GoTo(int frame){
		currentFrame = frame;
		RenderFrame();
	}
	
	public virtual void Update () {
		if( !playing ) return;
		if( currentScene==null ) return;
		if( Time.time>nextUpdate ){
			currentFrame++;
			// LOOP wraps to frameStart. Other modes stop on frameEnd, and only NORMAL sends
			// onComplete to receiver with the scene id.
			if( currentFrame>currentScene.frameEnd ){
				if( currentScene.mode==MovieMode.LOOP ){
					currentFrame = currentScene.frameStart;
				}else{
					Stop();
					currentFrame = currentScene.frameEnd;
					if( currentScene.mode==MovieMode.NORMAL ){
						OnCompleteHandler();
					}
				}
			}
			nextUpdate = Time.time+1/frameRateCache;
			RenderFrame();
		}
	}
	
	private void OnCompleteHandler () {
		if( receiver==null || onComplete==null || onComplete==string.Empty ) return;
		receiver.SendMessage(onComplete, currentScene.id, SendMessageOptions.DontRequireReceiver);
	}
	
	private void RenderFrame () {
		int column = (int)Mathf.Floor(currentFrame%currentScene.columns);
		// Texture offsets start at the bottom, so rows are counted up from the last row and frame
		// 0 lands on the top row. With 8 frames and 4 columns, frame 5 gives column 1, row 1-1=0,
		// so offset (0.25, 0).
		int row = (int)(Mathf.Floor((currentScene.totalFrames-1)/currentScene.columns)-Mathf.Floor(currentFrame/currentScene.columns));
		material.mainTextureOffset = new Vector2( frameWidth*column, frameHeight*row );
	}
}

[System.Serializable]
public class MovieScene {
	public string id;
	public int frameStart;
	public int frameEnd;
	public int frameRate;
	public MovieMode mode;
	public Texture2D atlas;
	public int totalFrames;
	public int rows;
	public int columns;
	
	/// <summary>
	/// The defaults describe a three-frame looping "Idle" scene on a 1×1 grid.
	/// </summary>
	public MovieScene () {
		id = "Idle";
		frameEnd = 2;
		mode = MovieMode.LOOP;
		totalFrames = 3;
		rows = 1;
		columns = 1;
	}
}
