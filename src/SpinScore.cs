/*
 * Counts a displayed score up from zero to a target over a set time and reports thresholds passed
 * along the way. Play resets the count and starts a linear float tween. Update rounds the tween
 * each frame and, only when the integer changes, reprints the digits and checks the targets.
 */
using UnityEngine;

public class SpinScore : MonoBehaviour{
	
	public Score scoreChars;
	public int score;
	public int currentScore;
	
	private FloatTween tween;
	private int[] targets;
	private GameObject receiver;
	
	public void Awake(){
		useGUILayout = false;
		scoreChars = GetComponent("Score") as Score;
		tween = new FloatTween(0, 1, 1, Curve.LINEAR);
	}
	
	public void Update(){
		if(tween.running){
			tween.Update();
			int newVal = (int)Mathf.Round(tween.current);
			if(currentScore != newVal)
			{
				currentScore = newVal;
				PrintCurrentScore();
				DispatchReachMessage();
			}
		}
	}
	
	public void Play(int score, float time, int[] targets, GameObject receiver){
		this.score = score;
		this.targets = targets;
		this.receiver = receiver;
		currentScore = 0;
		tween.to = score;
		tween.from = currentScore;
		tween.time = time;
		tween.Start();
	}
	
	public void PrintCurrentScore(){
		string sscore = currentScore + "";
		int extraDigits = sscore.Length-1;
		scoreChars.PrintValue(currentScore, false);
		// Shifts the digits right by 30 per extra digit from a base of -130, e.g. 345 has two
		// extra digits, so x = -70.
		int x = -130 + 30*extraDigits;
		Vector3 position = scoreChars.transformCache.localPosition;
		position.x = x;
		scoreChars.transformCache.localPosition = position;
	}
	
	/// <summary>
	/// Setting a target to -1 makes it fire only once. The break sends at most one message per
	/// change of value, leaving any further passed target for the next change.
	/// </summary>
	public void DispatchReachMessage(){
		for(int i = 0; i < targets.Length; i ++)
			if(targets[i] != -1 && currentScore >= targets[i]){
				receiver.SendMessage("OnReachTarget", i);
				targets[i] = -1;
				break;
			}
	}
}
