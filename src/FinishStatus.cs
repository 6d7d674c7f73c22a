/*
 * Runs the end-of-stage results animation. Awake looks up the title, three bubbles, three score
 * labels, three explosions, a cloud emitter and the circles by scene name, and Start puts them in
 * their hidden pose. Show sets the title texture from the stage's performance, then fades in the
 * circles and staggers the target scores in. Bubbles pop either together through FillBubbles or
 * one at a time through OnReachTarget.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Dreamland/FinishStatus")]
public class FinishStatus : MonoBehaviour
{
	public TweenableGameObject title;
	
	public TweenableGameObject[] bubbles;
	public TweenableGameObject[] scores;
	
	public ParticleEmitter[] explosions;
	public ParticleEmitter cloudCookie;
	
	public int performance;
	
	public TweenableGameObject circles;
	
	public void Awake ()
	{
		useGUILayout = false;
		
		title = GOTools.Get("FinishStatusTitle", "TweenableGameObject") as TweenableGameObject;
		
		bubbles = new TweenableGameObject[3];
		bubbles[0] = GOTools.Get("FinishBubble1", "TweenableGameObject") as TweenableGameObject;
		bubbles[1] = GOTools.Get("FinishBubble2", "TweenableGameObject") as TweenableGameObject;
		bubbles[2] = GOTools.Get("FinishBubble3", "TweenableGameObject") as TweenableGameObject;
		
		scores = new TweenableGameObject[3];
		scores[0] = GOTools.Get("FinishScore1", "TweenableGameObject") as TweenableGameObject;
		scores[1] = GOTools.Get("FinishScore2", "TweenableGameObject") as TweenableGameObject;
		scores[2] = GOTools.Get("FinishScore3", "TweenableGameObject") as TweenableGameObject;
		
		explosions = new ParticleEmitter[3];
		explosions[0] = GOTools.Get("FinishExplosion1", "ParticleEmitter") as ParticleEmitter;
		explosions[1] = GOTools.Get("FinishExplosion2", "ParticleEmitter") as ParticleEmitter;
		explosions[2] = GOTools.Get("FinishExplosion3", "ParticleEmitter") as ParticleEmitter;
		
		cloudCookie = GOTools.Get("FinishCloudCookie", "ParticleEmitter") as ParticleEmitter;
		
		circles = GOTools.Get("FinishCircles", "TweenableGameObject") as TweenableGameObject;
		
		// Default of three for when no stage exists; Show replaces it with the current stage's
		// value.
		performance = 3;
	}
	
	public void Start ()
	{
		title.ScaleTo(0, 0);
		
		for (int i = 0; i < 3; i++)
			bubbles[i].ScaleTo(0, 0);
		
		for (int i = 0; i < 3; i++)
		{
			// Each score starts 20 units below its original y and fully transparent, so ShowScore
			// can slide it up into place.
			scores[i].MoveY(scores[i].originalPosition.y-20, 0);
			scores[i].AlphaTo(0, 0);
		}
		
		circles.AlphaTo(0, 0);
	}
	
	public void FillTargets ()
	{
		int[] targets = null;
		// With no stage, the labels keep their existing text but still animate in.
		if (Game.stage != null)
			targets = Game.stage.GetPerformanceTargets();
		
		for (int i = 0; i < 3; i++)
		{
			TextMesh score = scores[i].gameObject.GetComponent("TextMesh") as TextMesh;
			if (targets != null)
				score.text = targets[i] + "";
			// Delays of 0, 0.5 and 1 second stagger the three labels.
			StartCoroutine( ShowScore(scores[i], i * 0.5f) );
		}
	}
	
	public void FillBubbles ()
	{
		for (int i = 0; i < 3; i++)
			if (i < performance)
				StartCoroutine( ShowBubble(i, i * 0.5f) );
	}
	
	public IEnumerator ShowBubble (int index, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		TweenableGameObject bubble = bubbles[index];
		// The bubble starts at triple size and shrinks to normal over 0.1 seconds; the explosion,
		// camera shake and sound fire once it lands.
		bubble.ScaleTo(3, 0);
		bubble.ScaleTo(1, 0.1f, Curve.SINE_OUT);
		yield return new WaitForSeconds(0.1f);
		
		explosions[index].Emit(30);
		CameraUI.instance.StartCoroutine( CameraUI.instance.Shake(0.1f) );
		
		SoundFX.Get("AchievementReport").PlayOneShot();
	}
	
	public IEnumerator ShowScore (TweenableGameObject score, float delay)
	{
		yield return new WaitForSeconds(delay);
		score.MoveY(score.originalPosition.y, 0.3f, Curve.BACK_OUT);
		score.AlphaTo(1, 0.2f);
	}
	
	public IEnumerator Show ()
	{
		if (Game.stage != null)
			performance = Game.stage.GetPerformance();
		
		// The texture index is performance minus one, so performance 3 selects texture 2.
		GOTools.Send(title.gameObject, "SetTexture", performance-1);
		cloudCookie.Emit(100);
		title.ScaleTo(1, 0.2f, Curve.BACK_OUT);
		yield return new WaitForSeconds(0.5f);
		
		circles.AlphaTo(1, 0.2f);
		FillTargets();
	}
	
	public void OnReachTarget (int index)
	{
		StartCoroutine( ShowBubble(index, 0) );
	}
}
