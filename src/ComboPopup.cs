/*
 * Shows a combo badge once the stage's count of tricks in a row reaches three, and hides it when
 * the count drops below three. Update polls Game.stage.stats.tricksInRow each frame and starts the
 * Show, Hide or PrintComboLength coroutines. Show sets the shown flag at its start and Hide clears
 * it at its start, so neither is started again on later frames. comboLength holds the last count
 * printed, so the number text is rewritten only when the count changes while the badge is up.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("Dreamland/ComboPopup")]
[System.Serializable]
public class ComboPopup : MonoBehaviour
{
    #pragma warning disable 0919, 0914
    
    public   bool  shown;
    
    public   TweenableGameObject  image;
    
    public   TweenableGameObject  label;
    
    public   TextMesh  textMesh;
    
    public   TextMesh  textMeshShadow;
    
    /// <summary>
    /// Last count written to the text meshes; Show resets it to 0 so that any count of three or
    /// more differs from it and gets printed.
    /// </summary>
    private   int  comboLength;
    
    public   virtual   void  Awake (   )  {
        useGUILayout = false;
    }
    
    public   virtual   void  Start (   )  {
        // The shadow mirrors the main text and is tinted opaque black.
        textMeshShadow.text = textMesh.text;
        textMeshShadow.renderer.material.color = new Color( 0, 0, 0, 1 );
        GOTools.Hide( image.gameObject );
        GOTools.Hide( label.gameObject );
    }
    
    public   virtual   void  Update (   )  {
        if (( !shown && Game.stage.stats.tricksInRow >= 3 ))
        {
            StartCoroutine_Auto(Show());
        }
        if (( shown && Game.stage.stats.tricksInRow < 3 ))
        {
            StartCoroutine_Auto(Hide());
        }
        // This can run in the same frame as Show, because Show sets shown and zeroes comboLength
        // without yielding, so a count of 3 is printed at once.
        if (( shown && comboLength != Game.stage.stats.tricksInRow ))
        {
            comboLength = Game.stage.stats.tricksInRow;
            StartCoroutine_Auto(PrintComboLength());
        }
    }
    
    public   virtual   IEnumerator  Show (   )  
    {
        if( shown ) {	yield break; }
        shown = true;
        comboLength = 0;
        GOTools.Show( image.gameObject );
        GOTools.Show( label.gameObject );
        image.ScaleTo( 0.5f, 0, Curve.LINEAR );
        image.ScaleTo( 1, 0.2f, Curve.BACK_OUT );
        image.ScaleTo( 0.5f, 0, Curve.LINEAR );
        image.ScaleTo( 1, 0.2f, Curve.BACK_OUT );
    }
    
    public   virtual   IEnumerator  Hide (   )  
    {
        if( !shown ) {	yield break; }
        shown = false;
        image.ScaleTo( 0.5f, 0.2f, Curve.BACK_IN );
        label.ScaleTo( 0.5f, 0.2f, Curve.BACK_IN );
        yield return new WaitForSeconds(0.2f);
        GOTools.Hide( image.gameObject );
        GOTools.Hide( label.gameObject );
    }
    
    public   virtual   IEnumerator  PrintComboLength (   )  
    {
        textMesh.text = comboLength + "";
        textMeshShadow.text = textMesh.text;
        label.ScaleTo( 2, 0.1f, Curve.LINEAR );
        yield return new WaitForSeconds(0.1f);
        label.ScaleTo( 1, 0.3f, Curve.BACK_OUT );
    }
    
    public   virtual   void  Main (   )  {}
    
}
