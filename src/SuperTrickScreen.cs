/*
 * Animates the super-trick overlay: two glows, a title, a timer with a shrinking bar and moving
 * sparks, and an image that slides in. Show brings these in and starts the timer, which runs for
 * SkaterConfig.superTrickInterval. ShowImage replaces the timer with the image and calls Hide two
 * seconds later. Hide reverses the tweens, and CompleteHide deactivates the object after they end
 * unless Show ran again in the meantime. Update spins the glows only while canRotateGlow is set.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("DreamlandGame/SuperTrickTime")]
public class SuperTrickScreen : MonoBehaviour
{
	public Transform transformCache;
	public TweenableGameObject glow;
	public TweenableGameObject glow2;
	public TweenableGameObject image;
	public TweenableGameObject timer;
	public TweenableGameObject bar;
	public TweenableGameObject title;
	public TweenableGameObject sparks;
	public bool shown;
	private bool canRotateGlow;

	public void Awake()
	{
		useGUILayout = false;
		transformCache = transform;
		var position = transformCache.localPosition;
		position.y = 0;
		transformCache.localPosition = position;
		glow = GOTools.Get("SuperTrickGlow","TweenableGameObject") as TweenableGameObject;
		glow.useRealTime = true;
		// A duration of 0 applies the value at once, so the glows start invisible and the image
		// starts at x -1000.
		glow.AlphaTo(0,0,Curve.LINEAR);
		glow2 = GOTools.Get("SuperTrickGlow2","TweenableGameObject") as TweenableGameObject;
		glow2.useRealTime = true;
		glow2.AlphaTo(0,0,Curve.LINEAR);
		timer = GOTools.Get("SuperTrickTimer","TweenableGameObject") as TweenableGameObject;
		timer.useRealTime = true;
		bar = GOTools.Get("SuperTrickTimerBar","TweenableGameObject") as TweenableGameObject;
		bar.useRealTime = true;
		sparks = GOTools.Get("SuperTrickTimerSparks","TweenableGameObject") as TweenableGameObject;
		sparks.useRealTime = true;
		title = GOTools.Get("SuperTrickTitle","TweenableGameObject") as TweenableGameObject;
		title.useRealTime = true;
		image = GOTools.Get("SuperTrickImage","TweenableGameObject") as TweenableGameObject;
		image.useRealTime = true;
		image.MoveX(-1000,0,Curve.LINEAR);
	}

	public void Update()
	{
		if(!canRotateGlow) return;
		var glowAngles = glow.transformCache.localEulerAngles;
		// Time.deltaTime is scaled time, so the spin slows or stops with timeScale; glow turns 600
		// degrees a second and glow2 turns 400 the other way.
		glowAngles.z += 600 * Time.deltaTime;
		glow.transformCache.localEulerAngles = glowAngles;
		var glow2Angles = glow2.transformCache.localEulerAngles;
		glow2Angles.z -= 400 * Time.deltaTime;
		glow2.transformCache.localEulerAngles = glow2Angles;
	}

	public void Show()
	{
		if(shown) return;
		shown = true;
		GOTools.Show(gameObject);
		canRotateGlow = true;
		glow.AlphaTo(0.5f,0.2f,Curve.LINEAR);
		glow2.AlphaTo(0.5f,0.2f,Curve.LINEAR);
		// The title jumps 200 units up, then eases back to its place over 0.2 seconds.
		title.MoveY(title.originalPosition.y + 200,0,Curve.LINEAR);
		title.MoveY(title.originalPosition.y,0.2f,Curve.BACK_OUT);
		SoundFX.instance.SetPitch(0.2f);
		ShowTimer();
	}

	public void Hide()
	{
		if(!shown) return;
		shown = false;
		HideImage();
		glow.AlphaTo(0,0.2f,Curve.LINEAR);
		glow2.AlphaTo(0,0.2f,Curve.LINEAR);
		title.MoveY(title.originalPosition.y + 200,0.2f,Curve.BACK_IN);
		HideTimer();
		StartCoroutine(CompleteHide());
	}

	private System.Collections.IEnumerator CompleteHide()
	{
		yield return new WaitForSeconds(0.3f);
		// The 0.3 second wait outlasts the 0.2 second tweens; if Show ran meanwhile, the overlay
		// stays up.
		if(shown) yield break;
		canRotateGlow = false;
		GOTools.Hide(gameObject);
	}

	public System.Collections.IEnumerator ShowImage()
	{
		// The inverse flag picks the texture region at vertical offset 0 or 0.25.
		if(Game.skater.stats.inverse == false)
		image.renderer.material.mainTextureOffset = new Vector2(0,0);
		else
		image.renderer.material.mainTextureOffset = new Vector2(0,0.25f);
		image.MoveX(image.originalPosition.x,0.2f,Curve.EXPO_OUT);
		glow.AlphaTo(0,0.2f,Curve.LINEAR);
		glow2.AlphaTo(0,0.2f,Curve.LINEAR);
		HideTimer();
		yield return new WaitForSeconds(2);
		Hide();
	}

	public void HideImage()
	{
		image.MoveX(-1000,0.2f,Curve.EXPO_IN);
	}

	private void ShowTimer()
	{
		timer.MoveY(timer.originalPosition.y - 100,0,Curve.LINEAR);
		timer.MoveY(timer.originalPosition.y,0.2f,Curve.BACK_OUT);
		bar.ScaleTo(new Vector3(1,1,1),0,Curve.LINEAR);
		// The bar shrinks from full width to 0 while the sparks slide across in the same time, so
		// both end together.
		bar.ScaleTo(new Vector3(0,1,1),SkaterConfig.superTrickInterval,Curve.LINEAR);
		sparks.MoveX(-205.778f,0,Curve.LINEAR);
		sparks.MoveX(193.9511f,SkaterConfig.superTrickInterval,Curve.LINEAR);
		InvokeRepeating("BlinkSparks",0,0.01f);
	}

	private void HideTimer()
	{
		timer.MoveY(timer.originalPosition.y - 100,0.2f,Curve.BACK_IN);
		// CancelInvoke with no argument stops every invoke on this component, which stops
		// BlinkSparks.
		CancelInvoke();
		sparks.AlphaTo(0,0.1f,Curve.LINEAR);
	}

	public void BlinkSparks()
	{
		var material = sparks.renderer.material;
		var minAlpha = 0.7f;
		// This exact comparison works because 0.7f is stored and read back unchanged; alpha
		// alternates between 1 and 0.7, and any other alpha, such as 0 after HideTimer, goes to
		// 0.7 first.
		if(material.color.a == minAlpha)
		{
			var c = material.color;
			c.a = 1;
			material.color = c;
		}
		else
		{
			var c = material.color;
			c.a = minAlpha;
			material.color = c;
		}
	}
}
