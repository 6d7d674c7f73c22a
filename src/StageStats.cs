/*
 * Per-stage counters for the current run, plus two Scores tables under the stage's id. Only the
 * high-score table is loaded from storage. Reset clears the run. Finish copies the run's score
 * into the high-score table and saves it.
 */
using UnityEngine;

[System.Serializable]
public class StageStats {

	public string id;
	public int score;
	public float floatScore;
	public int coins;
	public int touchTheClouds;
	public float grindTime;
	public int tricks;
	public int tricksInRow;
	public int superTricks;
	public int combos;
	public int bestCombo;

	public bool hasBeatHighScore;

	public Scores scores;
	public Scores highScores;

	public StageStats(string id){ 
		this.id = id;
		scores = new Scores(id);
		scores.Add("score");
		scores.Add("coins");
		scores.Add("specials");
		scores.Add("combos");

		highScores = new Scores(id);
		highScores.Add("score");
		highScores.Add("coins");
		highScores.Add("specials");
		highScores.Add("combos");
		highScores.Load();
	}

	public virtual void Reset(){
		score = 0;
		floatScore = 0;
		coins = 0;
		touchTheClouds = 0;
		grindTime = 0;
		tricks = 0;
		tricksInRow = 0;
		combos = 0;
		bestCombo = 0;
		superTricks = 0;	
		hasBeatHighScore = false;
		scores.Reset();
	}
	
	public virtual void Finish(){
		// hasBeatHighScore is checked before Sync, so it compares against the high score saved
		// before this run.
		scores.Get("score").value = score;
		if (score > highScores.Get("score").value)
			hasBeatHighScore = true;
		highScores.Sync(scores);
		// Coins, combos and specials are added up across runs rather than kept as a best value.
		highScores.Get("coins").Increase(coins);
		highScores.Get("combos").Increase(combos);
		highScores.Get("specials").Increase(superTricks);
		highScores.Save();
	}
}
