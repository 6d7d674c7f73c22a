/*
 * Drives a popup panel that shows one achievement. Awake finds the child parts by name, sets the
 * panel's y to 0 and stores the image's starting texture. It also wires the close button to Hide
 * and starts the panel hidden. Show(id) fades the glow in and scales the base up. It then shows
 * either the achievement icon or the stored default image, and splits the description across two
 * text lines. Hide() runs the timed Hide coroutine, which fades and shrinks the panel and then
 * hides its game object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Dreamland/AchievementsScreen/AchievementDetails")]
public class AchievementDetails : MonoBehaviour {
	
	public TweenableGameObject glow;
	public TweenableGameObject @base;
	public TweenableGameObject btnClose;
	public Renderer image;
	public TextMesh title;
	public TextMesh description;
	public TextMesh description2;
	
	Texture defaultImageTexture;

	public virtual void Awake () {
		
		useGUILayout = false;
		
		Vector3 position = this.transform.position;
		position.y = 0;
		this.transform.position = position;
		
		this.image        = GOTools.Get("Image",        "Renderer"           ) as Renderer;
		this.glow         = GOTools.Get("Glow",         "TweenableGameObject") as TweenableGameObject;
		this.@base        = GOTools.Get("Base",         "TweenableGameObject") as TweenableGameObject;
		this.btnClose     = GOTools.Get("BtnClose",     "TweenableGameObject") as TweenableGameObject;
		this.title        = GOTools.Get("Title",        "TextMesh"           ) as TextMesh;
		this.description  = GOTools.Get("Description",  "TextMesh"           ) as TextMesh;
		this.description2 = GOTools.Get("Description2", "TextMesh"           ) as TextMesh;
		
		// The close button becomes a child of the base, so the ScaleTo tweens on the base also
		// grow and shrink the button.
		this.btnClose.transform.parent = this.@base.transform;
		
		this.description .renderer.material.color = new Color(.9f,.9f,.9f);
		this.description2.renderer.material.color = new Color(.9f,.9f,.9f);
		
		// This is read before LoadImage can replace the texture, so it keeps the image that
		// achievements not yet complete fall back to.
		this.defaultImageTexture = this.image.material.mainTexture;
		
		Button.SetupButton("BtnClose", this.gameObject, "Hide", new BehaviourBounce());
		
		// A zero-length Hide puts the panel in its closed state at once, with the glow at alpha 0
		// and the base at scale 0.5.
		StartCoroutine(this.Hide(0));

	}
	
	public virtual void Show(string id){
		
		Tracker.LogEvent("selectAchievement", false, "id:" + id);
		
		GOTools.Show(this.gameObject);
		
		this.glow.AlphaTo(.5f, .3f, Curve.LINEAR);
		this.@base.ScaleTo(  1,.3f, Curve.BACK_OUT);
		
		AchievementItem achievement = StatsManager.achievements.Get(id);
		
		// Only a ratio of exactly 100 loads the icon; 99 still shows the default texture.
		if (achievement.ratio == 100) this.LoadImage("Achievements/Icons/" + achievement.icon);
		else this.image.material.mainTexture = this.defaultImageTexture;
		
		this.title.text = achievement.title;
		
		string desc = achievement.description;
		
		// The first line can hold up to 20 characters, and longer text is split at a space.
		int limit = 20;
		
		int charOffset = Mathf.Min(limit, desc.Length);
		
		string descStr  = null;
		string desc2Str = null;
		
		if (desc.Length > limit ){
			
			descStr  = desc.Substring(0, charOffset);
			desc2Str = desc.Substring(charOffset, desc.Length - charOffset);
			
			// The break moves back to the last space inside the first 20 characters. For example,
			// if that space is at index 14, the first line gets characters 0 to 13 and the second
			// line starts with the space and runs to the end.
			charOffset = descStr.LastIndexOf(" ");
			
			descStr  = desc.Substring(0, charOffset);
			desc2Str = desc.Substring(charOffset, desc.Length - charOffset);
			
		} else {
			
			descStr  = desc;
			desc2Str = string.Empty;
			
		}
		
		this.description .text = descStr;
		this.description2.text = desc2Str;
		
	}

	public virtual void Hide(){		
		StartCoroutine(Hide(.3f));
	}
	
	/// <summary>
	/// The shared Tap sound plays on every call, including the zero-time call from Awake.
	/// </summary>
	public virtual IEnumerator Hide(float time){
		SoundFX.Get("Tap").PlayOneShot();
		this.glow.AlphaTo( 0, time, Curve.LINEAR);
		this.@base.ScaleTo(.5f, time, Curve.BACK_IN);
		// Waiting the full tween time lets the closing animation finish before the game object is
		// hidden.
		yield return new WaitForSeconds(time);
		GOTools.Hide(this.gameObject);
	}
	
	public virtual void LoadImage(string img){

		this.image.material.mainTexture = Resources.Load(img) as Texture;

	}

}
