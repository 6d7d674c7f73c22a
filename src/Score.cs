/*
 * Shows an integer on five digit sprites, hiding the unused leading positions so no leading zeros
 * appear.
 */
using UnityEngine;

[AddComponentMenu("Dreamland/Score")]
public class Score : MonoBehaviour
{
	public int length;
	public ScoreChar[] chars;
	
	public int value;
	public Transform transformCache;
	
	public void Start ()
	{
		useGUILayout = false;

		transformCache = transform;
		
		// If the chars array is empty, it falls back to five children named ScoreChar0 to
		// ScoreChar4.
		if (chars.Length == 0)
		{
			length = 5;
			chars = new ScoreChar[length];
			
			for (int i = 0; i < length; i++)
				chars[i] = GOTools.FindChild(gameObject, "ScoreChar"+i).GetComponent("ScoreChar") as ScoreChar;
		}
		else
			length = chars.Length;
		
		enabled = false;
	}

    public void PrintValue (int value, bool animated)
    {
        // Calling again with the same value returns early without touching the digits.
        if (this.value == value)
            return;
      
        this.value = value;

        string strValue =  value + "";

        int realLength = strValue.Length;
        while (strValue.Length < 5) strValue = "0" + strValue;
   
        for (int i = 0; i < 5; i++)
        {
            ScoreChar scoreChar = chars[i];
         
            // For 42, realLength is 2 and the string becomes 00042. Positions 0 to 2 are hidden,
            // and 4 and 2 print in the last two.
            if (i < (5 - realLength))
            {
                scoreChar.rendererCache.enabled = false;
                scoreChar.enabled = false;
                continue;
            }

            scoreChar.enabled = true;
            scoreChar.rendererCache.enabled = true;

            string c = strValue.Substring(i, 1);
            scoreChar.PrintChar(c, animated);
        }
    }

    public void PrintValue (int value)
	{
		this.PrintValue(value, true);
	}
}
