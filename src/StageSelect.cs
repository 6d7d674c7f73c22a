/*
 * Controls the stage menu for one world. Mount selects the world, builds its stage items and
 * slider pages, and fills the total score and star labels. Show slides the menu down from 900
 * units above its rest position and unlocks the slider; Hide slides it back and locks it, and a
 * shown flag makes repeated calls no-ops. The shop button switches between two texture cells
 * depending on the unlock flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[AddComponentMenu("Dreamland/LevelSelect/StageSelect")]public class StageSelect : MonoBehaviour
{
	public StageMenu stageMenu;
	public MenuSlider slider;
	public Button btnBack;
	public Button btnShop;
	public int worldMounted;
	public bool shown;
	private Vector3 localPos;
	private TextMesh totalScoreLabel;
	private TextMesh totalScoreLabelShadow;
	private TextMesh totalStarsLabel;
	private TextMesh totalStarsLabelShadow;
	public virtual void Awake()
	{
		useGUILayout = false;
		// -1 marks that no world is mounted yet.
		worldMounted = -1;
		stageMenu = GOTools.Get("StageMenu") as StageMenu;
		slider = GOTools.Get("StageMenu","MenuSlider") as MenuSlider;
		btnBack = Button.SetupButton("StageSelectBtnBack",gameObject,"OnBtnBackClick",new BehaviourBounce());
		btnShop = Button.SetupButton("BtnShop",gameObject,"OnBtnShopClick",new BehaviourBounce());
		// The menu's position at Awake is kept as the rest position both slide tweens are measured
		// from.
		localPos = stageMenu.transform.localPosition;
		totalScoreLabel = GOTools.Get("TotalScoreLabel","TextMesh") as TextMesh;
		totalScoreLabelShadow = GOTools.Get("TotalScoreLabelShadow","TextMesh") as TextMesh;
		totalStarsLabel = GOTools.Get("TotalStarsLabel","TextMesh") as TextMesh;
		totalStarsLabelShadow = GOTools.Get("TotalStarsLabelShadow","TextMesh") as TextMesh;
	}
	public virtual void Start()
	{
		LayoutAdjustments();
		UpdateShopButton();
	}
	public virtual void OnBtnBackClick()
	{
		SoundFX.Get("Tap").PlayOneShot();
		GOTools.Send(transform.parent.gameObject,"GoToSky");
	}
	public virtual void OnBtnShopClick()
	{
		SoundFX.Get("Tap").PlayOneShot();
		Intro.toCurrentWorld = true;
		Dreamland.GoToShop("levelSelect");
	}
	public virtual void Mount(int index)
	{
		worldMounted = index;
		Dreamland.selectedWorld = index;
		World world = Dreamland.GetCurrentWorld();
		stageMenu.CreateItems(index);
		// Stages are paged in groups of ten, so a world of 23 stages gives Ceil(2.3) = 3 slider
		// pages.
		slider.Rebuild((int)Mathf.Ceil(Dreamland.GetCurrentWorld().Length() / 10f));
		// Appending an empty string turns the number into label text.
		totalScoreLabel.text = world.highScores.Get("score").value + string.Empty;
		totalScoreLabelShadow.text = totalScoreLabel.text;
		totalScoreLabelShadow.renderer.material.color = new Color(124f / 255f,100f / 255f,76f / 255f,1f);
		totalStarsLabel.text = world.GetTotalStars() + string.Empty;
		totalStarsLabelShadow.text = totalStarsLabel.text;
		totalStarsLabelShadow.renderer.material.color = new Color(124f / 255f,100f / 255f,76f / 255f,1f);
	}
	/// <summary>
	/// This method has no yield, so the slide starts as soon as it is called; it returns null when
	/// already shown and an empty enumerator otherwise.
	/// </summary>
	public virtual IEnumerator Show(float time)
	{
		if (shown)
		{
			return null;
		}
		shown = true;
		slider.@lock = false;
		float positionY = localPos.y + 900;
		Vector3 position = stageMenu.transform.localPosition;
		position.y = positionY;
		stageMenu.transform.localPosition = position;
		Tweener.MoveY(stageMenu.transform,localPos.y,time,Curve.SINE_INOUT).Start();
		UpdateShopButton();
		Tracker.LogEvent("levels",true);
		return UnityRuntimeServices.EmptyEnumerator;
	}
	public virtual void Hide(float time)
	{
		if (!shown)
		{
			return;
		}
		shown = false;
		// Ending any drag before locking keeps the slider from staying in a drag state while
		// hidden.
		slider.OnMouseUp();
		slider.@lock = true;
		(Tweener.MoveY(stageMenu.transform,localPos.y + 900,time,Curve.SINE_INOUT)).Start();
		Tracker.EndTimedEvent("levels");
	}
	public virtual void UpdateByPurchase()
	{
		UpdateShopButton();
		// Remounting rebuilds the items and totals so stages changed by a purchase are shown.
		Mount(Dreamland.selectedWorld);
	}
	private void LayoutAdjustments()
	{
		// Only on iPad are the back and shop buttons moved, to x = -430 and x = 350.
		if (Settings.platform != Platform.IPAD)
		{
			return;
		}
		int positionX = -430;
		Vector3 position = btnBack.transform.position;
		position.x = positionX;
		btnBack.transform.position = position;
		positionX = 350;
		position = btnShop.transform.position;
		position.x = positionX;
		btnShop.transform.position = position;
	}
	private void UpdateShopButton()
	{
		if (PurchaseSettings.unblockAllStages || PurchaseSettings.unlockAllStages)
		{
			// When all stages are unlocked the button shows a quarter-size cell at offset (0.5,
			// 0.25) as a 128 by 128 square; otherwise a half-width cell at the origin at 256 by
			// 128. The bounce tween's originalScale is updated so its animation returns to the new
			// size.
			btnShop.renderer.material.mainTextureScale = new Vector2(0.25f,0.25f);
			btnShop.renderer.material.mainTextureOffset = new Vector2(0.5f,0.25f);
			btnShop.transform.localScale = new Vector3(128,128,1);
			(btnShop.behaviour as BehaviourBounce).tween.originalScale = btnShop.transform.localScale;
		}
		else
		{
			btnShop.renderer.material.mainTextureScale = new Vector2(0.5f,0.25f);
			btnShop.renderer.material.mainTextureOffset = new Vector2(0,0);
			btnShop.transform.localScale = new Vector3(256,128,1);
			(btnShop.behaviour as BehaviourBounce).tween.originalScale = btnShop.transform.localScale;
		}
	}
}
