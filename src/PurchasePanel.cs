/*
 * Runs the purchase dialog loaded from "Prefabs/PurchasePanel". Awake records the singleton and
 * wires its two buttons, texts and spinner. A buy click switches to a waiting view, builds a
 * product id from the selected world and platform, and either reports success at once or passes
 * the id to StorePlugin together with this object's name. OnPurchaseSuccess closes and destroys
 * the panel; OnPurchaseFail restores the default view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[AddComponentMenu("Dreamland/PurchasePanel")]public class PurchasePanel : MonoBehaviour
{
	public static PurchasePanel instance;
	public Transform transformCache;
	public Button btnClose;
	public Button btnBuy;
	public GameObject text1;
	public GameObject text2;
	public TweenableGameObject container;
	public TweenableGameObject glow;
	public Spinner spinner;
	private bool bought;
	public virtual void Awake()
	{
		useGUILayout = false;
		instance = this;
		transformCache = transform;
		btnClose = Button.SetupButton("PurchasePanelBtnClose",gameObject,"OnBtnCloseClick",new BehaviourBounce());
		btnBuy = Button.SetupButton("PurchasePanelBtnBuy",gameObject,"OnBtnBuyClick",new BehaviourBounce());
		container = GOTools.Get("PurchasePanelContainer","TweenableGameObject") as TweenableGameObject;
		glow = GOTools.Get("PurchasePanelGlow","TweenableGameObject") as TweenableGameObject;
		text1 = GameObject.Find("PurchasePanelText");
		text2 = GameObject.Find("PurchasePanelConfirm");
		spinner = GOTools.Get("PurchasePanelSpinner","Spinner") as Spinner;
		// The confirmation text stays hidden until a purchase starts.
		GOTools.Hide(text2);
	}
	public virtual void Show()
	{
		Vector3 position = transformCache.position;
		position.y = 0;
		transformCache.position = position;
		glow.AlphaTo(0,0,Curve.LINEAR);
		glow.AlphaTo(0.5f,0.5f,Curve.LINEAR);
		container.ScaleTo(0.4f,0,Curve.LINEAR);
		container.ScaleTo(1,0.3f,Curve.BACK_OUT);
	}
	public virtual IEnumerator Hide(float time)
	{
		glow.AlphaTo(0,time,Curve.LINEAR);
		container.ScaleTo(0.3f,time,Curve.BACK_IN);
		yield return new WaitForSeconds(time);
		// The panel is destroyed after closing, so the next ShowInstance instantiates a new one.
		Destroy();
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
	public virtual void OnBtnBuyClick()
	{
		// ChangeToLoading has no yield, so its body runs fully during this call and only an empty
		// enumerator reaches StartCoroutine_Auto.
		StartCoroutine_Auto(ChangeToLoading());
		string str = null;
		// Worlds 0, 1 and 2 map to product names; for example world 1 on iPhone gives
		// "highjumps_iphone". Any other world leaves str null, which concatenates as an empty
		// string.
		switch (Dreamland.selectedWorld)
		{
		case 0:
		{
			str = "megadreams";
			break;
		}
		case 1:
		{
			str = "highjumps";
			break;
		}
		case 2:
		{
			str = "megaloop";
			break;
		}
		}
		string str2 = null;
		// On a platform other than iPad or iPhone, str2 stays null and the id ends with "_".
		if (Settings.platform == Platform.IPAD)
		{
			str2 = "ipad";
		}
		else
		{
			if (Settings.platform == Platform.IPHONE)
			{
				str2 = "iphone";
			}
		}
		if (Settings.useFakePurchase)
		{
			OnPurchaseSuccess(str + "_" + str2);
		}
		else
		{
			// The object's name is handed to the store plugin along with the product id.
			StorePlugin.Purchase(str + "_" + str2,gameObject.name);
		}
	}
	public virtual IEnumerator ChangeToLoading()
	{
		GOTools.Hide(btnClose.gameObject);
		GOTools.Hide(btnBuy.gameObject);
		GOTools.Hide(text1);
		GOTools.Show(text2);
		spinner.Show();
		return UnityRuntimeServices.EmptyEnumerator;
	}
	public virtual void ChangeToDefault()
	{
		GOTools.Show(btnClose.gameObject);
		GOTools.Show(btnBuy.gameObject);
		GOTools.Show(text1);
		GOTools.Hide(text2);
		spinner.Hide();
	}
	public static void ShowInstance()
	{
		// Loading first means ShowInstance works whether or not the panel already exists.
		LoadInstance();
		(instance as PurchasePanel).Show();
	}
	public static void LoadInstance()
	{
		if (instance != null)
		{
			return;
		}
		GameObject prefab = Resources.Load("Prefabs/PurchasePanel") as GameObject;
		GameObject gameObject = GameObject.Instantiate(prefab) as GameObject;
		instance = gameObject.GetComponent(typeof(PurchasePanel)) as PurchasePanel;
	}
	public virtual void OnPurchaseSuccess(string id)
	{
		StartCoroutine_Auto(Hide(0.3f));
	}
	public virtual void OnPurchaseFail(string id)
	{
		ChangeToDefault();
	}
}
