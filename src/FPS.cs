/*
 * Shows a frame-rate readout in a GUIText near the top centre of the screen. Init creates the
 * object that carries both components.
 */
using UnityEngine;

[AddComponentMenu("DL/Debug/FPS")]
public class FPS : MonoBehaviour
{
	public int fps;
	static public void Init()
	{
		var gameObject = new GameObject();
		gameObject.name = "FPS";
		gameObject.AddComponent(typeof(GUIText));
		gameObject.AddComponent(typeof(FPS));
	}
	public virtual void Start()
	{
		var position = Vector3.zero;
		position.x = 0.5f;
		position.y = 0.99f;
		position.z = 100;
		transform.position = position;
		guiText.text = string.Empty;
		guiText.alignment = TextAlignment.Center;
		guiText.anchor = TextAnchor.MiddleCenter;
		fps = 0;
	}
	public virtual void Update()
	{
		// Refreshes every 30th frame from that single frame's deltaTime, truncated: 0.016 s gives
		// 62 fps. A zero delta is skipped to avoid dividing by it.
		if(Time.frameCount % 30 != 0) return;
		if(Time.deltaTime != 0){
			fps = (int)(1/Time.deltaTime);
			guiText.text = fps + " fps";
		}
	}
}
