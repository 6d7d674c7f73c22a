/*
 * Shows a modal panel built from the Resources prefab "Prefabs/MoreLevelsPanel". LoadInstance
 * instantiates it once and records the singleton; Awake does not set instance itself. ShowInstance
 * opens it by fading the glow to half alpha and bouncing the container from 0.4 to full scale. The
 * close button runs Hide, which reverses both tweens and deactivates the object once they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Dreamland/MoreLevelsPanel")]public class MoreLevelsPanel : MonoBehaviour
{
	public static MoreLevelsPanel instance;
	public Transform transformCache;
	public Button btnClose;
	public TweenableGameObject container;
	public TweenableGameObject glow;
	public virtual void Awake()
	{
		useGUILayout = false;
		transformCache = transform;
	}
	public virtual void Start()
	{
		container = GOTools.Get("MoreLevelsPanelContainer","TweenableGameObject") as TweenableGameObject;
		glow = GOTools.Get("MoreLevelsPanelGlow","TweenableGameObject") as TweenableGameObject;
		btnClose = Button.SetupButton("MoreLevelsPanelBtnClose",gameObject,"OnBtnCloseClick",new BehaviourBounce());
		// The panel starts inactive, so it appears only through Show.
		GOTools.Hide(gameObject);
	}
	public virtual void Show()
	{
		GOTools.Show(gameObject);
		Vector3 position = transformCache.position;
		position.y = 0;
		transformCache.position = position;
		// The zero-length tween snaps the glow to transparent first, so every fade starts from
		// alpha 0; the container scale is reset the same way.
		glow.AlphaTo(0,0,Curve.LINEAR);
		glow.AlphaTo(0.5f,0.5f,Curve.LINEAR);
		container.ScaleTo(0.4f,0,Curve.LINEAR);
		container.ScaleTo(1,0.3f,Curve.BACK_OUT);
	}
	public virtual IEnumerator Hide(float time)
	{
		glow.AlphaTo(0,time,Curve.LINEAR);
		container.ScaleTo(0.4f,time,Curve.BACK_IN);
		// Waiting exactly the tween duration deactivates the object only after the close animation
		// ends.
		yield return new WaitForSeconds(time);
		GOTools.Hide(gameObject);
	}
	public virtual void Destroy()
	{
		Vector3 position = transformCache.position;
		position.y = -10000;
		transformCache.position = position;
		Destroy(gameObject);
		instance = null;
	}
	public virtual void OnBtnCloseClick()
	{
		StartCoroutine_Auto(Hide(0.3f));
	}
	public static void ShowInstance()
	{
		// Without an earlier LoadInstance call this does nothing; it never loads the prefab.
		if (instance == null)
		{
			return;
		}
		instance.Show();
	}
	public static void LoadInstance()
	{
		if (instance != null)
		{
			return;
		}
		GameObject prefab = Resources.Load("Prefabs/MoreLevelsPanel") as GameObject;
		GameObject gameObject = GameObject.Instantiate(prefab) as GameObject;
		instance = gameObject.GetComponent(typeof(MoreLevelsPanel)) as MoreLevelsPanel;
	}
}
