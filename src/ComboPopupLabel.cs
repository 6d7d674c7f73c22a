/*
 * Prints a number as a two-digit string across two ScoreChar children named ScoreChar0 and
 * ScoreChar1. Start finds them once and then disables the component's own updates.
 */
using UnityEngine;
[AddComponentMenu("Dreamland/ComboPopupLabel")]
[System.Serializable]
public class ComboPopupLabel : MonoBehaviour
{
    #pragma warning disable 0919, 0914
    
    private   int  length;
    
    public   ScoreChar[]  chars;
    
    public   int  value;
    
    public   virtual   void  Awake (   )  {
        useGUILayout = false;
    }
    
    public   virtual   void  Start (   )  {
        useGUILayout = false;
        length = 2;
        chars = new ScoreChar[length];
        for( int i = 0; i < length; i++ )
        {
            chars[i] = GOTools.FindChild( gameObject, "ScoreChar" + i ).GetComponent( "ScoreChar" ) as ScoreChar;
        }
        enabled = false;
    }
    
    public   virtual   void  PrintValue (   int  value  )  
    {
        // A repeated value is skipped, so the digits are redrawn only on a change; since value
        // starts at 0, a first call with 0 draws nothing.
        if( this.value == value ) { return; }
        this.value = value;
        string comboStrValue = value + "";
        // Pads with leading zeros, so 7 becomes "07"; a value of three or more digits is left as
        // is, and only its first two characters are drawn.
        while( comboStrValue.Length < 2 )
        {
            comboStrValue = "0" + comboStrValue;
        }
        for( int digit = 0; digit < length; digit++ )
        {
            ScoreChar c = chars[digit];
            string digitValue = comboStrValue.Substring( digit, 1 );
            c.PrintChar( digitValue );
        }
    }
    
    public   virtual   void  Main (   )  {}
    
}
