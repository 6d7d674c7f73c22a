/// <summary>
/// One achievement's texts and progress. ratio runs from 0 to 100 and the item is done at 100.
/// Saved as "id|ratio", so ids must not hold ";" (the list separator).
/// </summary>
[System.Serializable]
public class AchievementItem {
	public string id;
	public string title;
	public string description;
	public string icon;
	public int index;
	public float ratio;
	public bool hasDone;
	// set when the ratio moves, cleared once reported to Game Center
	public bool hasChanged;

	public virtual bool IsDone(){
		return hasDone;
	}

	/// <summary>
	/// Adds to the ratio, capped at 100, and marks the item changed.
	/// </summary>
	public virtual void Increase(float amount){
		SetRatio(ratio + amount);
		hasChanged = true;
	}

	/// <summary>
	/// Sets the ratio (capped at 100) without marking a change, as when saved progress is loaded.
	/// Within 0.01 of 100 counts as 100, so N steps of 100/N (500 coins of 0.2) end the item in
	/// spite of float rounding.
	/// </summary>
	public virtual void SetRatio(float value){
		ratio = value > 99.99f ? 100 : value;
		hasDone = ratio >= 100;
	}

	public virtual void Reset(){
		ratio = 0;
		hasDone = false;
		hasChanged = false;
	}

	public override string ToString(){
		return id + "|" + ratio;
	}

	/// <summary>
	/// Reads "id|ratio" as ToString writes it, split at the last '|'.
	/// </summary>
	public virtual void ParseString(string str){
		int i = str.LastIndexOf("|");
		id = str.Substring(0, i);
		SetRatio(float.Parse(str.Substring(i + 1)));
	}
}
