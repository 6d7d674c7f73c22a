using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes free tweens on local position, local scale, material alpha and volume. Each returns a
/// Tween that runs once started. Started tweens are updated by one hidden driver object, made on
/// demand and kept across level loads.
/// </summary>
public class Tweener {
	private static TweenerDriver driver;

	public static Tween AlphaTo(GameObject gameObject, float to, float time, Curve curve){
		return new Tween(gameObject, new Vector3(to, 0, 0), time, curve,
			delegate(){ Renderer r = gameObject.renderer; return new Vector3(r != null ? r.material.color.a : 0, 0, 0); },
			delegate(Vector3 v){
				Renderer r = gameObject.renderer;
				if (r == null) return;
				Color color = r.material.color;
				color.a = v.x;
				r.material.color = color;
			});
	}

	public static Tween MoveTo(Transform transform, Vector3 to, float time, Curve curve){
		return new Tween(transform, to, time, curve,
			delegate(){ return transform.localPosition; },
			delegate(Vector3 v){ transform.localPosition = v; });
	}

	public static Tween MoveX(Transform transform, float to, float time, Curve curve){
		return new Tween(transform, new Vector3(to, 0, 0), time, curve,
			delegate(){ return new Vector3(transform.localPosition.x, 0, 0); },
			delegate(Vector3 v){ transform.localPosition = transform.localPosition.WithX(v.x); });
	}

	public static Tween MoveY(Transform transform, float to, float time, Curve curve){
		return new Tween(transform, new Vector3(to, 0, 0), time, curve,
			delegate(){ return new Vector3(transform.localPosition.y, 0, 0); },
			delegate(Vector3 v){ transform.localPosition = transform.localPosition.WithY(v.x); });
	}

	public static Tween ScaleTo(Transform transform, Vector3 to, float time, Curve curve){
		return new Tween(transform, to, time, curve,
			delegate(){ return transform.localScale; },
			delegate(Vector3 v){ transform.localScale = v; });
	}

	public static Tween VolumeTo(AudioSource source, float to, float time, Curve curve){
		return new Tween(source, new Vector3(to, 0, 0), time, curve,
			delegate(){ return new Vector3(source.volume, 0, 0); },
			delegate(Vector3 v){ source.volume = v.x; });
	}

	/// <summary>
	/// The listener's volume is global; the tween ends only if the listener is destroyed.
	/// </summary>
	public static Tween VolumeTo(AudioListener listener, float to, float time, Curve curve){
		return new Tween(listener, new Vector3(to, 0, 0), time, curve,
			delegate(){ return new Vector3(AudioListener.volume, 0, 0); },
			delegate(Vector3 v){ AudioListener.volume = v.x; });
	}

	/// <summary>
	/// Called by Tween.Start for free tweens; re-creates the driver if a level load or reset
	/// destroyed it.
	/// </summary>
	public static void Add(Tween tween){
		if (driver == null){
			GameObject go = new GameObject("Tweener");
			Object.DontDestroyOnLoad(go);
			driver = go.AddComponent(typeof(TweenerDriver)) as TweenerDriver;
		}
		if (!driver.tweens.Contains(tween)) driver.tweens.Add(tween);
	}
}

/// <summary>
/// Hidden behaviour that updates the free tweens every frame, also while timeScale is 0.
/// </summary>
public class TweenerDriver : MonoBehaviour {
	public List<Tween> tweens = new List<Tween>();

	public void Update(){
		// a copy, since callbacks may start or stop tweens
		Tween[] list = tweens.ToArray();
		for (int i = 0; i < list.Length; i++){
			list[i].Update();
			if (!list[i].running) tweens.Remove(list[i]);
		}
	}
}
