/*
 * Runs a singleton panel, loaded on first use, that shows a tutorial message for the current stage
 * and locks the skater until it is tapped. ShowInstance creates the prefab if needed, and its
 * Awake registers instance before Show runs. A tap runs Hide, which fades the panel out, destroys
 * it, clears instance, unlocks the skater and shows the finger indication.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/TutorialPanel")]
public class TutorialPanel : MonoBehaviour
{
	public static TutorialPanel instance;
	
	public TweenableGameObject glow;
	public TweenableGameObject message;
	public Material messageMaterial;
	
	public virtual void Awake ()
	{
		useGUILayout = false;
		instance = this;
		
		glow = GOTools.Get("TutorialPanelGlow", "TweenableGameObject") as TweenableGameObject;
		message = GOTools.Get("TutorialPanelMessage", "TweenableGameObject") as TweenableGameObject;
		messageMaterial = message.renderer.material;
		Button.SetupButton("TutorialPanelMessage", gameObject, "OnClick");
	}
	
	public virtual void Start ()
	{
		LayoutAdjustments();
	}
	
	public virtual void Show ()
	{
		// Picks a texture row by stage: stage 1 gives y = 0.5 and stage 3 gives 0. Stage 4 uses x
		// = 0.5, y = 0.75, and higher stages keep the current offset.
		if ( Dreamland.selectedStage <= 3 ) messageMaterial.mainTextureOffset = new Vector2(0, 0.75f - Dreamland.selectedStage * 0.25f);
		if ( Dreamland.selectedStage == 4 ) messageMaterial.mainTextureOffset = new Vector2(0.5f, 0.75f);
		Game.skater.Lock();
	}
		
	public virtual IEnumerator Hide ()
	{
		glow.AlphaTo(0, 0.3f, Curve.LINEAR);
		message.AlphaTo(0, 0.3f, Curve.LINEAR);
		message.ScaleTo(2, 0.3f, Curve.SINE_IN);
		
		Tracker.EndTimedEvent("levelIntro", "levelId:" + Dreamland.selectedStage);
		// Waits a little past the 0.3 second tweens before destroying the panel.
		yield return new WaitForSeconds(0.35f);
		
		Destroy(gameObject);
		instance = null;
		Game.skater.Unlock();
		FingerIndication.ShowInstance();
	}
	
	public virtual void OnClick ()
	{
		StartCoroutine(Hide());
	}
	
	public static void ShowInstance ()
	{
		LoadInstance();
		instance.Show();
	}
	
	public static void LoadInstance ()
	{
		if ( instance != null ) return;
		
		var original = Resources.Load("Prefabs/TutorialPanel") as GameObject;
		// Awake on the new panel sets instance, which ShowInstance uses right away.
		Object.Instantiate(original);
	}

	private void LayoutAdjustments ()
	{
		if ( Settings.platform != Platform.IPAD ) return;
		
		transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
	}
}
