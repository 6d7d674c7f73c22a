/*
 * Flashes an idle warning when the skater's idleTime exceeds 2, except while controls are
 * disabled. Show pops the image in, blinks it every 0.1 s through InvokeRepeating and starts Hide
 * after 2 s. timeCount keeps a new warning from starting until 4 s after the last one began.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("Dreamland/IdleWarn")]
[System.Serializable]
public class IdleWarn : MonoBehaviour
{
    #pragma warning disable 0919, 0914
    
    public   bool  shown;
    
    public   TweenableGameObject  image;
    
    private   float  timeCount;
    
    public   virtual   void  Awake (   )  {
        useGUILayout = false;
    }
    
    public   virtual   void  Start (   )  {
        GOTools.Hide( image.gameObject );
    }
    
    public   virtual   void  Update (   )  {
        if( Game.skater.stats.disableControls ) { return; }
        if( Game.skater.stats.idleTime > 2f && !shown && Time.time > timeCount )
        {
            StartCoroutine_Auto(Show());
            // A warning that starts at t=10 can next appear at t=14, if the skater is still idle
            // then.
            timeCount = Time.time + 4;
        }
    }
    
    public   virtual   IEnumerator  Show (   )  
    {
        if( shown ) {	yield break; }
        shown = true;
        GOTools.Show( image.gameObject );
        image.ScaleTo( 0.5f, 0, Curve.LINEAR );
        image.ScaleTo( 1, 0.2f, Curve.BACK_OUT );
        InvokeRepeating( "Blink", 0f, 0.1f );
        yield return new WaitForSeconds(2f);
        StartCoroutine_Auto(Hide());
    }
    
    public   virtual   IEnumerator  Hide (   )  
    {
        if( !shown ) {	yield break; }
        shown = false;
        image.ScaleTo( 2, 0.2f, Curve.BACK_IN );
        yield return new WaitForSeconds(0.2f);
        // This stops every pending Invoke on the component, Blink included, only after the 0.2 s
        // shrink, so the image keeps blinking while it scales.
        CancelInvoke();
        GOTools.Hide( image.gameObject );
    }
    
    public   virtual   void  Blink (   )  {
        Material material = image.renderer.material;
        float fadedAlpha = 0.2f;
        if( material.color.a == fadedAlpha )
        {
            Color opaqueColor = material.color;
            opaqueColor.a = 1;
            material.color = opaqueColor;
        }
        else
        {
            Color fadedColor = material.color;
            fadedColor.a = fadedAlpha;
            material.color = fadedColor;
        }
    }
    
    public   virtual   void  Main (   )  {}
    #pragma warning restore 0919, 0914
}
