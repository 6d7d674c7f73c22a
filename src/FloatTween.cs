using UnityEngine;

/// <summary>
/// Eases a plain float from from to to over time seconds of game time. The owner calls Update and
/// reads current; Update may be called at any rate, since progress is measured from Start.
/// </summary>
[System.Serializable]
public class FloatTween {
	public float from;
	public float to;
	public float time;
	public Curve curve;
	public float current;
	public bool running;

	private float startTime;

	public FloatTween(){
	}

	public FloatTween(float from, float to, float time, Curve curve){
		this.from = from;
		this.to = to;
		this.time = time;
		this.curve = curve;
		current = from;
	}

	/// <summary>
	/// Starts from from; a time of 0 sets to at once.
	/// </summary>
	public void Start(){
		startTime = Time.time;
		current = from;
		running = true;
		if (time <= 0) Finish();
	}

	public void Update(){
		if (!running) return;
		float t = (Time.time - startTime) / time;
		if (t >= 1){
			Finish();
			return;
		}
		current = from + (to - from) * Tween.Ease(curve, t);
	}

	/// <summary>
	/// Jumps to the end and stops.
	/// </summary>
	public void Finish(){
		current = to;
		running = false;
	}
}
