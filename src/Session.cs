/*
 * Keeps running counters for one play session and reports each stage attempt to Tracker as a timed
 * "level" event. StageStart records the start time, so it must run before StageWin or StageLost.
 * Those two add the elapsed time to gameTime and close the event with a result string.
 */
using UnityEngine;


[System.Serializable]
public class Session {

	//Tracker
	public float gameTime;
	public int numPlays;
	public int numWins;
	public int numLosts;
	public int numWinsWithoutLost;
	public int numStars3;
	public int numStars2;
	public int numStars1;
	public int numFinishesWithoutSuperTrick;
	public int numFinishesWithoutAwesome;
	
	public Session(){
		gameTime = 0;
		numWins = 0;
		numLosts = 0;
		numStars3 = 0;
		numStars2 = 0;
		numStars1 = 0;
    	numPlays = 0;
    	numWinsWithoutLost = 0;
		numFinishesWithoutSuperTrick = 0;
    	numFinishesWithoutAwesome = 0;
	}
	
	/// <summary>
	/// Set only by StageStart; if StageStart has not run, win and loss times are measured from
	/// zero.
	/// </summary>
	private float startTime;
    public virtual void StageStart(string stage){
    	startTime = Time.time;
    	numPlays++;
    	// The event id comes from Dreamland.selectedStage, not from the stage argument.
    	Tracker.LogEvent("level",true,"levelId:"+ Dreamland.selectedStage);
    }

    public virtual void StageWin(int stars){
    	float playTime = Time.time - startTime;
    	gameTime += playTime;
    	numWins++;
    	// This streak counter returns to zero only in StageLost.
    	numWinsWithoutLost++;

		// Any stars value outside 1 to 3 still counts as a win but adds to no star counter.
		if (stars == 3)
			numStars3++;
    	else if (stars == 2)
			numStars2++;
    	else if (stars == 1)
			numStars1++;

    	string win = "win:yes";
    	string supertrick =  "supertrick:" + (Game.skater.stats.superTrickDone ? "yes" : "no");
		string score = "score:" + Game.stage.stats.score;
		string tricks = "tricks:" +  Game.stage.stats.tricks;
		string highScore =	 "highscore:" + (Game.stage.stats.hasBeatHighScore ? "yes" : "no");
		string starsString =	"stars:" + stars;
		// With one purchase this gives, for example, "inapps:a;"; with none, "inapps:noPurchases".
		string inapps = "inapps:" + Purchase.GetSoldStoreIds();

		Tracker.EndTimedEvent("level",win+","+ supertrick+","+ score+","+ tricks+","+ highScore+","+ starsString+","+ inapps);
    }

    public virtual void StageLost(){
    	float playTime = Time.time - startTime;
    	gameTime += playTime;
    	numLosts++;
    	numWinsWithoutLost = 0;
    	Tracker.EndTimedEvent("level","win:no");
    }

    /// <summary>
    /// Closes the event without adding time or changing any counter.
    /// </summary>
    public virtual void StageIncomplete(){
     	Tracker.EndTimedEvent("level","win:no");   
    }

    /// <summary>
    /// numWinsWithoutLost and the two finishes-without counters are left out of this text.
    /// </summary>
    public override string ToString(){
    	string s = "SESSION\n";
    	s+= "gameTime: "+gameTime+"\n";
    	s+= "numPlays: "+numPlays+"\n";
    	s+= "numWins: "+numWins+"\n";
    	s+= "numLosts: "+numLosts+"\n";
    	s+= "numStars3: "+numStars3+"\n";
    	s+= "numStars2: "+numStars2+"\n";
    	s+= "numStars1: "+numStars1;
    	return s;
    }
}
