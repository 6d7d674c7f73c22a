/*
 * Displays one shop product bound to a PurchaseItem. Setup copies the item's title, description
 * and price into the texts and their shadow copies, loads the icon texture, tints the shadows,
 * then UpdateProduct swaps the buy button and price for a check mark once the item is sold. A buy
 * click sends OnProductClick with this Product up the parent hierarchy.
 */
using UnityEngine;

[AddComponentMenu("Dreamland/ShopScreen/Product")]public class Product : MonoBehaviour
{
	public GameObject @base;
	public Button btnBuy;
	public Renderer icon;
	public GameObject @checked;
	public int index;
	public PurchaseItem purchaseItem;
	public TextMesh title;
	public TextMesh titleBg;
	public TextMesh descr;
	public TextMesh price;
	public TextMesh priceBg;
	public GameObject priceContainer;
	public virtual void Start()
	{
		useGUILayout = false;
		btnBuy.receiver = gameObject;
		btnBuy.onRelease = "OnBtnBuyClick";
		btnBuy.SetBehaviour(new BehaviourBounce());
	}
	public virtual void Setup(PurchaseItem purchaseItem)
	{
		this.purchaseItem = purchaseItem;
		// For an item whose icon is "gem" this loads the texture at Resources path "Shop/gem".
		icon.material.mainTexture = Resources.Load("Shop" + "/" + purchaseItem.icon) as Texture;
		title.text = purchaseItem.title;
		titleBg.text = purchaseItem.title;
		descr.text = purchaseItem.description;
		price.text = purchaseItem.price;
		priceBg.text = purchaseItem.price;
		// Colour channels are given in 0–255 and divided by 255 because Color takes values from 0
		// to 1.
		descr.renderer.material.color = new Color(231f / 255f,193f / 255f,164f / 255f,1f);
		titleBg.renderer.material.color = new Color(124f / 255f,100f / 255f,76f / 255f,1f);
		priceBg.renderer.material.color = new Color(124f / 255f,100f / 255f,76f / 255f,1f);
		UpdateProduct();
	}
	/// <summary>
	/// Needs purchaseItem to be set by Setup first; it can be called again after a purchase to
	/// refresh the row.
	/// </summary>
	public virtual void UpdateProduct()
	{
		if (purchaseItem.Sold())
		{
			GOTools.Hide(btnBuy.gameObject);
			GOTools.Hide(priceContainer);
			GOTools.Show(@checked);
		}
		else
		{
			GOTools.Show(btnBuy.gameObject);
			GOTools.Show(priceContainer);
			GOTools.Hide(@checked);
		}
	}
	public virtual void OnBtnBuyClick()
	{
		// SendMessageUpwards reaches this object and every ancestor, so a list or screen above can
		// handle the purchase.
		gameObject.SendMessageUpwards("OnProductClick",this);
	}
}
