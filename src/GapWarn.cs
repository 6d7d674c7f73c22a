/*
 * Shows a marker that points toward a target point. Show records the target and reveals the image,
 * arrow and icon. Update then blinks the icon, turns the arrow and places the marker from the
 * target's offset to the main camera. The marker hides itself once the skater's X reaches the
 * target's X, and StagePrepare, StageStart and StageLost each hide it. Show and Hide check the
 * shown flag, so a repeated call does nothing, and each change of state emits a 20-particle cloud
 * puff.
 */
using UnityEngine;
[AddComponentMenu("Dreamland/GapWarn")]
[System.Serializable]
public class GapWarn : MonoBehaviour
{
    #pragma warning disable 0919, 0914
    
    /// <summary>
    /// Holds the last GapWarn to run Awake.
    /// </summary>
    public   static   GapWarn  instance;
    
    public   Transform  transformCache;
    
    public   bool  shown;
    
    public   GameObject  image;
    
    public   GameObject  arrow;
    
    public   GameObject  icon;
    
    public   ParticleEmitter  cloudCookie;
    
    public   float  distance;
    
    public   Vector3  targetPoint;
    
    private   float  blinkTime;
    
    private   Material  iconMaterial;
    
    public   virtual   void  Awake (   )  {
        useGUILayout = false;
        transformCache = transform;
        instance = this;
        image = GameObject.Find( "GapWarnImage" );
        GOTools.Hide( image );
        arrow = GameObject.Find( "GapWarnArrow" );
        GOTools.Hide( arrow );
        icon = GameObject.Find( "GapWarnIcon" );
        GOTools.Hide( icon );
        cloudCookie = GOTools.Get( "GapWarnCloudCookie", "ParticleEmitter" ) as ParticleEmitter;
        iconMaterial = icon.renderer.material;
        distance = 30;
    }
    
    public   virtual   void  Update (   )  {
        if( !shown ) { return; }
        // While the skater's session is not RUNNING, nothing moves: no blinking, tracking or
        // auto-hide.
        if( Game.skater.sessionState != SessionState.RUNNING ) { return; }
        // Hide clears shown, so blinking stops, but the placement below still runs for this frame.
        if( Game.skater.transformCache.position.x >= targetPoint.x && shown ) { Hide(); }
        if( shown && blinkTime < Time.time )
        {
            // Alpha toggles between 1 and 0.2 every 0.1 s, which gives five full blinks per
            // second.
            blinkTime = Time.time + 0.1f;
            if( iconMaterial.color.a == 0.2f )
            {
                Color opaqueColor = iconMaterial.color;
                opaqueColor.a = 1;
                iconMaterial.color = opaqueColor;
            }
            else
            {
                Color fadedColor = iconMaterial.color;
                fadedColor.a = 0.2f;
                iconMaterial.color = fadedColor;
            }
        }
        float deltaX = targetPoint.x - Game.mainCamera.transformCache.position.x;
        float deltaY = targetPoint.y - Game.mainCamera.transformCache.position.y;
        float angle = Mathf.Atan2( ( deltaY - transformCache.position.y ), ( deltaX - transformCache.position.x ) );
        // Radians to degrees: an angle of PI/2 gives 90.
        float angleInDegrees = angle * 360 / ( 2 * Mathf.PI );
        Vector3 arrowAngles = arrow.transform.eulerAngles;
        arrowAngles.z = angleInDegrees;
        arrow.transform.eulerAngles = arrowAngles;
        Vector3 position = transformCache.position;
        // The camera-relative offset is scaled by 30 and clamped to ±450 by ±300; a target 20
        // units right of the camera gives 600, which is clamped to 450.
        position.x = Mathf.Clamp( ( deltaX * 30 ), -450, 450 );
        position.y = Mathf.Clamp( ( deltaY * 30 ), -300, 300 );
        transformCache.position = position;
    }
    
    public   virtual   void  StageLost (   )  {
        Hide();
    }
    
    public   virtual   void  StagePrepare (   )  {
        Hide();
    }
    
    public   virtual   void  StageStart (   )  {
        Hide();
    }
    
    public   virtual   void  Show (   Vector3  targetPoint  )  
    {
        if( shown ) { return; }
        shown = true;
        this.targetPoint = targetPoint;
        GOTools.Show( image );
        GOTools.Show( arrow );
        GOTools.Show( icon );
        cloudCookie.Emit( 20 );
        Color iconColor = iconMaterial.color;
        // Show resets the icon to opaque, so the blink always starts from a known alpha.
        iconColor.a = 1;
        iconMaterial.color = iconColor;
    }
    
    public   virtual   void  Hide (   )  {
        if( !shown ) { return; }
        shown = false;
        GOTools.Hide( image );
        GOTools.Hide( arrow );
        GOTools.Hide( icon );
        cloudCookie.Emit( 20 );
    }
    
    public   virtual   void  Main (   )  {}
    #pragma warning restore 0919, 0914
}
