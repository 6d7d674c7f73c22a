using UnityEngine;

/// <summary>
/// Eases one property from its value at Start to a target value. A float property uses only the
/// x of from and to. Free tweens (Tweener) are run by the shared driver; TweenableGameObject runs
/// its own in its Update.
/// </summary>
public class Tween {
	public Object target;
	public Vector3 from;
	public Vector3 to;
	public float time;
	public Curve curve;
	public bool running;
	public bool realTime;
	public GameObject receiver;
	public string onStart;
	public string onUpdate;
	public string onComplete;
	// false when a TweenableGameObject updates the tween itself
	public bool free = true;

	private System.Func<Vector3> read;
	private System.Action<Vector3> write;
	private float startTime;

	public Tween(Object target, Vector3 to, float time, Curve curve, System.Func<Vector3> read, System.Action<Vector3> write){
		this.target = target;
		this.to = to;
		this.time = time;
		this.curve = curve;
		this.read = read;
		this.write = write;
	}

	/// <summary>
	/// Messages sent to receiver by name; empty or null names are skipped.
	/// </summary>
	public Tween SetCallback(GameObject receiver, string onStart, string onUpdate, string onComplete){
		this.receiver = receiver;
		this.onStart = onStart;
		this.onUpdate = onUpdate;
		this.onComplete = onComplete;
		return this;
	}

	public void Start(){
		Start(false);
	}

	/// <summary>
	/// realTime true runs on Time.realtimeSinceStartup, so the tween goes on while timeScale is 0.
	/// A time of 0 sets the end value at once.
	/// </summary>
	public void Start(bool realTime){
		if (IsDead()) return;
		this.realTime = realTime;
		from = read();
		startTime = Now();
		running = true;
		Send(onStart);
		if (time <= 0){
			Finish();
			return;
		}
		if (free) Tweener.Add(this);
	}

	/// <summary>
	/// Called every frame while running; ends the tween when its time is up or its target was
	/// destroyed.
	/// </summary>
	public void Update(){
		if (!running) return;
		if (IsDead()){
			running = false;
			return;
		}
		float t = (Now() - startTime) / time;
		if (t >= 1){
			Finish();
			return;
		}
		write(from + (to - from) * Ease(curve, t));
		Send(onUpdate);
	}

	public void Stop(){
		running = false;
	}

	/// <summary>
	/// Jumps to the end value; onComplete is sent only when the tween was running.
	/// </summary>
	public void Finish(){
		bool wasRunning = running;
		running = false;
		if (IsDead()) return;
		write(to);
		if (wasRunning) Send(onComplete);
	}

	private float Now(){
		return realTime ? Time.realtimeSinceStartup : Time.time;
	}

	private bool IsDead(){
		// a destroyed target compares equal to null, and a missing one (a sound that never played has no source) is dead too
		return target == null;
	}

	private void Send(string message){
		if (string.IsNullOrEmpty(message) || receiver == null) return;
		receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Eased progress for t from 0 to 1: 0 at t 0 and 1 at t 1; ELASTIC and BACK overshoot.
	/// </summary>
	public static float Ease(Curve curve, float t){
		const float back = 1.70158f;
		const float backInOut = back * 1.525f;
		float pi = Mathf.PI;
		switch (curve){
			case Curve.SINE_IN: return 1 - Mathf.Cos(t * pi / 2);
			case Curve.SINE_OUT: return Mathf.Sin(t * pi / 2);
			case Curve.SINE_INOUT: return (1 - Mathf.Cos(t * pi)) / 2;
			case Curve.EXPO_IN: return t <= 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
			case Curve.EXPO_OUT: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			case Curve.EXPO_INOUT:
				if (t <= 0) return 0;
				if (t >= 1) return 1;
				return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, 10 - 20 * t)) / 2;
			case Curve.ELASTIC_IN:
				if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
				return -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((10 * t - 10.75f) * 2 * pi / 3);
			case Curve.ELASTIC_OUT:
				if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
				return Mathf.Pow(2, -10 * t) * Mathf.Sin((10 * t - 0.75f) * 2 * pi / 3) + 1;
			case Curve.ELASTIC_INOUT:
				if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
				float s = Mathf.Sin((20 * t - 11.125f) * 2 * pi / 4.5f);
				return t < 0.5f ? -Mathf.Pow(2, 20 * t - 10) * s / 2 : Mathf.Pow(2, 10 - 20 * t) * s / 2 + 1;
			case Curve.BACK_IN: return t * t * ((back + 1) * t - back);
			case Curve.BACK_OUT:
				float u = t - 1;
				return 1 + u * u * ((back + 1) * u + back);
			case Curve.BACK_INOUT:
				if (t < 0.5f) return (2 * t) * (2 * t) * ((backInOut + 1) * 2 * t - backInOut) / 2;
				float v = 2 * t - 2;
				return (v * v * ((backInOut + 1) * v + backInOut) + 2) / 2;
			case Curve.BOUNCE_OUT:
				const float n = 7.5625f, d = 2.75f;
				if (t < 1 / d) return n * t * t;
				if (t < 2 / d){ t -= 1.5f / d; return n * t * t + 0.75f; }
				if (t < 2.5f / d){ t -= 2.25f / d; return n * t * t + 0.9375f; }
				t -= 2.625f / d;
				return n * t * t + 0.984375f;
			default: return t;
		}
	}
}
