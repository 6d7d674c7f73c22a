/*
 * Holds a skater's state flags, counters and velocity as plain public fields that other components
 * read, such as GameUI and IdleWarn. Reset sets all 24 fields back to false, zero or Vector3.zero.
 */
using UnityEngine;
[System.Serializable]
public class SkaterStats : object
{
    
    public   bool  onGround;
    
    public   bool  speeding;
    
    public   bool  grinding;
    
    public   bool  jumping;
    
    public   bool  tricking;
    
    public   bool  inQuarter;
    
    public   bool  aboveClouds;
    
    public   bool  walking;
    
    public   bool  inverse;
    
    /// <summary>
    /// While this is true, GameUI ignores the pause button.
    /// </summary>
    public   bool  superTrickTimeEnabled;
    
    public   bool  superTrickDone;
    
    /// <summary>
    /// While this is true, IdleWarn shows no warning.
    /// </summary>
    public   bool  disableControls;
    
    public   bool  preparingCelebration;
    
    public   bool  advancing;
    
    public   bool  impulsing;
    
    public   bool  inQuarterFlat;
    
    public   bool  ascendingInAir;
    
    public   int  combo;
    
    /// <summary>
    /// IdleWarn shows its warning once this exceeds 2.
    /// </summary>
    public   float  idleTime;
    
    public   int  aboveCloudsLevel;
    
    public   float  grindTime;
    
    public   float  offGroundTime;
    
    public   Vector3  velocity;
    
    public   float  velocityMagnitude;
    
    /// <summary>
    /// Clears every field, combo and aboveCloudsLevel included, so nothing carries over from one
    /// reset to the next.
    /// </summary>
    public   virtual   void  Reset (   )  
    {
        onGround = false;
        speeding = false;
        grinding = false;
        jumping = false;
        tricking = false;
        inQuarter = false;
        aboveClouds = false;
        walking = false;
        inverse = false;
        superTrickTimeEnabled = false;
        superTrickDone = false;
        disableControls = false;
        preparingCelebration = false;
        advancing = false;
        impulsing = false;
        inQuarterFlat = false;
        ascendingInAir = false;
        combo = 0;
        idleTime = 0;
        aboveCloudsLevel = 0;
        grindTime = 0;
        offGroundTime = 0;
        velocity = Vector3.zero;
        velocityMagnitude = 0;
    }
    
    public   virtual   void  Main (   )  {}
    
}
