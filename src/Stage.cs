/*
 * One playable stage. It owns its StageStats and turns gameplay events into points. SetData parses
 * the track JSON and derives the score thresholds that give a star rating. Every Add method goes
 * through AddScore, which applies the double-score purchase and the global multiplier.
 */
using UnityEngine;

[System.Serializable]
public class Stage {

	public int index;
	public string name;
	public string data;
	public string world;

	public TrackData trackData;
	public StageStats stats;
	public StageState state; 

	public bool started;

	public int[] perfomanceTargets;
	
	public Stage(int index){
		this.index = index;
		// The key "Stage-N" becomes the id under which the stats' scores are stored.
		stats = new StageStats(GetKey());
	}

	/// <summary>
	/// Counts how many targets the score meets. With targets {10, 500, 1000}, a score of 600 gives
	/// 2.
	/// </summary>
	public virtual int GetPerformanceBasedOnScore(int score){
		// perfomanceTargets is filled only by SetData, so these rating methods need SetData to
		// have run first.
		int[] targets =  perfomanceTargets;
		int perfomance = 0;
		for(int i=0;i<targets.Length;i++){
			if (score >= targets[i])
				perfomance++;
		}
		return perfomance;
	}
	
	public virtual int GetPerformance(){
		return GetPerformanceBasedOnScore(stats.score);
	}
		
	public virtual int GetHighScorePerformance(){
		return GetPerformanceBasedOnScore((int)stats.highScores.Get("score").value);
	}

	/// <summary>
	/// With targetScore 1000 this gives {10, 500, 1000}.
	/// </summary>
	public virtual int[] GetPerformanceTargets() {
		int[] targets =  new int[3];
		int perfectScore = trackData.info.targetScore;
		targets[0] = 10;
		targets[1] = (int)(perfectScore*0.5f);
		targets[2] = perfectScore;
		return targets;
	}

	public virtual bool WasPlayed(){
		return stats.highScores.Get("score").value > 0;
	}
	
	public virtual void SetData(string data){
		this.data = data;	
		this.trackData = new TrackData();
		this.trackData.DecodeJSON(data);
		this.perfomanceTargets = GetPerformanceTargets();
	}

	/// <summary>
	/// This does not recompute perfomanceTargets, so the targets still match the earlier data.
	/// </summary>
	public virtual void SetTrackData(TrackData trackData){
		this.trackData = trackData;
	}

	public virtual void AddCoin() {
		stats.coins++;
		AddScore(ScoreSpecs.coin);
	}
	
	public virtual void AddTouchTheClouds() {
		stats.touchTheClouds++;
		AddScore(ScoreSpecs.touchTheClouds);		
	}
	
	public virtual void AddGrindTime(float amount) {
		stats.grindTime += amount;
		AddScore(ScoreSpecs.grind);		
	}
	
	public virtual void AddTrick() {
		stats.tricks++;
		stats.tricksInRow++;
		AddScore(ScoreSpecs.trick);		
	}
	
	/// <summary>
	/// A run of fewer than 3 tricks scores no combo. A run of 4 tricks adds 1*4*10 = 40 points.
	/// </summary>
	public virtual void FinishTricks() {
		if (stats.tricksInRow >= 3){
			AddCombo(stats.tricksInRow);
		}
		stats.tricksInRow = 0;
	}
	
	/// <summary>
	/// Super tricks add to tricks but not to tricksInRow, so they never feed a combo.
	/// </summary>
	public virtual void AddSuperTrick() {
		stats.tricks++;
		stats.superTricks++;
		AddScore(ScoreSpecs.superTrick);		
	}
	
	public virtual void AddCombo(int amount) {
		stats.combos++;
		if (amount > stats.bestCombo)
			stats.bestCombo = amount;
		AddScore(ScoreSpecs.combo*amount);
	}

	public virtual void AddFinishStage(){
		AddScore(ScoreSpecs.finishStage);
	}

	/// <summary>
	/// A coin adds 1*10 = 10 points, or 20 with doubleScore. floatScore keeps the fractions, and
	/// score is its rounded value.
	/// </summary>
	public virtual void AddScore(float amount) {
		if (PurchaseSettings.doubleScore)
			amount *= 2;
			
		stats.floatScore += amount*ScoreSpecs.multiplier;
		stats.score = (int)Mathf.Round(stats.floatScore);
	}
	
	public virtual void Reset() {
		stats.Reset();
	}
	
	public virtual void Finish() {
		stats.Finish();	
	}

	/// <summary>
	/// Only the high scores are written back to storage after the reset.
	/// </summary>
	public virtual void ResetScores(){
		stats.scores.Reset();
		stats.highScores.Reset();
		stats.highScores.Save();
	}

	public virtual string GetKey(){
		return "Stage-"+index;
	}
}
