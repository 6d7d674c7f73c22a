/*
 * Builds the store scene: one Product view per purchasable item, stacked down the product list,
 * plus a shared ShopPopup. A click runs StartPurchase, which locks the buttons and the list and
 * shows the popup. It then either fakes a success after a delay or hands the item to StorePlugin.
 * OnPurchaseSuccess or OnPurchaseFail then act on currentItem and switch the popup's state. The
 * list unlocks only when the popup sends OnPopupClose.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/ShopScreen/ShopScreen")]
public class ShopScreen : MonoBehaviour
{
	/// <summary>
	/// Sent with the store timed event in Start.
	/// </summary>
	public static string referer;
	
	private PurchaseItem currentItem = null;
	private GameObject originalProduct;
	private ProductList productList;
	private float spacing;
	
	private UnityScript.Lang.Array products;
	private Product currentProduct;
	private ShopPopup popup;
	private bool shown = false;
	
	public virtual void Awake ()
	{
		useGUILayout = false;

		Dreamland.Init();
		InputHandler.Init();
		spacing = 240;
		
		originalProduct = GameObject.Find("Product");
		var position = originalProduct.transform.position;
		// Moves the template off screen, since it is only used for cloning.
		position.y = 10000;
		originalProduct.transform.position = position;
		
		productList = (GOTools.Get("ProductList") as ProductList);
		// A first height only; FillProductList resets it to the number of rows actually built.
		productList.SetHeight(spacing * Purchase.items.Length);
	}
	
	public virtual void Start ()
	{
		popup = (GOTools.Get("Popup", "ShopPopup") as ShopPopup);
		// This relies on ShopPopup.Awake having set shown, and Awake always runs before Start.
		popup.StartCoroutine(popup.Hide(0));
		var popupPosition = popup.transform.position;
		popupPosition.x = 0;
		popup.transform.position = popupPosition;

		FillProductList();
		LayoutAdjustments();
		SoundFX.Get("MainTheme").Play(1, true);
		Button.SetupButton("BtnBack", gameObject, "GoToIntro", new BehaviourBounce());
		StartCoroutine(DoAchievement());
		
		Tracker.LogEvent("store", true, "referer:" + referer);
	}
	
	public virtual void FillProductList ()
	{
		products = new UnityScript.Lang.Array();
		var index = 0;
		for ( var i = 0; i < Purchase.items.Length; i++ )
		{
			var purchaseItem = Purchase.items[i];
			
			// On Android, items not marked for it are skipped and index does not advance, so rows
			// stay contiguous: 5 items with one skipped give a height of 4 × 240 = 960.
			if ( Settings.platform != Platform.ANDROID || purchaseItem.availableForAndroid ) {
				CreateProduct(purchaseItem, index);
				index++;
			}
		}
		productList.SetHeight(spacing * index);
	}
	
	public virtual void CreateProduct ( PurchaseItem purchaseItem, int index )
	{
		var product = GOTools.InstantiateAndGet(originalProduct, "Product") as Product;
		product.Setup(purchaseItem);
		
		product.transform.parent = originalProduct.transform.parent;
		
		var localPosition = product.transform.localPosition;
		localPosition.x = 0;
		product.transform.localPosition = localPosition;
		localPosition = product.transform.localPosition;
		// Rows step down by spacing from 100: index 0 sits at 100, index 2 at −380.
		localPosition.y = -spacing * index + 100;
		product.transform.localPosition = localPosition;
		localPosition = product.transform.localPosition;
		localPosition.z = originalProduct.transform.localPosition.z;
		product.transform.localPosition = localPosition;
		
		products.Push(product);
	}
	
	public virtual void UpdateProducts ()
	{
		// Owning LevelsUnlocked also marks World1 as bought on every refresh.
		if ( Purchase.IsSold("LevelsUnlocked") ) Purchase.GetItem("World1").Buy();
		
		for ( var i = 0; i < products.length; i++ )
		{
			var product = products[i] as Product;
			product.UpdateProduct();
		}
	}
	
	public virtual IEnumerator GoToIntro ()
	{
		// Closes the store timed event opened in Start.
		Tracker.EndTimedEvent("store");
		SoundFX.Get("Tap").PlayOneShot();
		Dreamland.GoToIntro();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public virtual void OnProductClick ( Product product )
	{
		currentProduct = product;
		StartCoroutine(StartPurchase(product.purchaseItem.id));
	}
	
	public virtual IEnumerator StartPurchase ( string id )
	{
		ButtonUpdater.disableInteraction = true;
		productList.@lock = true;
		
		currentItem = Purchase.GetItem(id);
		
		popup.Show(currentItem);
		// Matches the popup's 0.3 second show tween.
		yield return new WaitForSeconds(0.3f);
		
		if ( Settings.useFakePurchase || Application.platform == RuntimePlatform.OSXEditor ) {	// Debug (Editor)
			yield return new WaitForSeconds(2);
			OnPurchaseSuccess(currentItem.storeId);
		} else {
			// Passes this object's name along with the item id.
			StorePlugin.Purchase(currentItem.id, gameObject.name);
		}
	}
	
	public virtual void OnPurchaseSuccess ( string id )
	{
		// The id argument is not used; this method and OnPurchaseFail act on currentItem, which
		// StartPurchase must have set.
		currentItem.Buy();

		UpdateProducts();
		Dreamland.UpdateSettingsByPurchase();

		currentItem = null;
		currentProduct = null;
		
		// The popup turns buttons back on, but the list stays locked until OnPopupClose.
		popup.SetAsSuccess();
	}
	
	public virtual void OnPurchaseFail ( string id )
	{
		currentItem = null;		
		currentProduct = null;
		
		popup.SetAsFail();
	}
	
	public virtual void OnPopupClose ()
	{
		productList.@lock = false;
	}

	private void LayoutAdjustments ()
	{
		if ( Settings.platform != Platform.IPAD ) return;
		
		var position = GameObject.Find("BtnBack").transform.position;
		// On iPad only, moves the back button 50 units to the right.
		position.x = GameObject.Find("BtnBack").transform.position.x + 50;
		GameObject.Find("BtnBack").transform.position = position;
	}

	private IEnumerator DoAchievement ()
	{
		// Waits one second after the screen opens before marking the visit_shop achievement.
		yield return new WaitForSeconds(1);
		StatsManager.achievements.Done("visit_shop");
	}
}
