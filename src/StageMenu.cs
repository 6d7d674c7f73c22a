/*
 * Builds and manages the paged grid of stage cells for one world. CreateItems clones a hidden
 * template cell for every stage, ten to a page in five columns, and sizes the page marker. It also
 * adds an unlock screen at the start of each later page whose first stage is blocked. Update
 * offsets the stage-select UI and fades in a glow as the menu is dragged past the page before the
 * first blocked stage. OnSelectPage, whose name matches the message MenuSlider.Snap sends, updates
 * the page marker and both arrows. UpdateItems animates the cells whose stage state has changed.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Dreamland/LevelSelect/StageMenu")]
public class  StageMenu  : MonoBehaviour{
	public Transform transformCache;
	public StageItem[] items;
	public UnityScript.Lang.Array unlockScreens;
	public World world;
	public int amount;
	public PurchaseItem purchaseItem;
	public int itemsPerPage;
	public int currentPage;
	private GameObject originalItem;
	private float width;
	private float height;
	private int cols;
	private float spacingX;
	private float spacingY;
	private float pageSpacing;
	private MenuPageMarker pageMarker;
	private int numPages;
	private GameObject originalUnlockScreen;
	private TweenableGameObject glow;
	private MenuSlider slider;
	private Transform stageSelectUI;
	/// <summary>
	/// The x of the page before the page holding the first blocked stage, or -1 when no stage is
	/// blocked.
	/// </summary>
	private double posOffset;
	private LevelSelectArrow arrowLeft;
	private LevelSelectArrow arrowRight;
	
	
	
	public virtual void  Awake (){
		useGUILayout = false;
		transformCache = transform;
		cols = 5;
		spacingX = 200;
		spacingY = 230;
		pageSpacing = 1200;
		itemsPerPage = 10;
		currentPage = 0;
		originalItem = GameObject.Find("StageItem");
		
		Vector3 itemPosition  = originalItem.transform.localPosition;
		// The templates are kept active but moved far below the visible area.
		itemPosition.y = -10000;
		originalItem.transform.localPosition = itemPosition;
		
		originalUnlockScreen = GameObject.Find("UnlockScreen");
		
		Vector3 unlockPosition  = originalUnlockScreen.transform.localPosition;
		unlockPosition.y = -100000;
		originalUnlockScreen.transform.localPosition = unlockPosition;
		
		pageMarker = GOTools.Get("MenuPageMarker") as MenuPageMarker;
		glow = GOTools.Get("StageSelectGlow", "TweenableGameObject") as TweenableGameObject;
		glow.MoveX(0, 0, Curve.LINEAR);
		glow.AlphaTo(0, 0, Curve.LINEAR);
		
		slider = gameObject.GetComponent("MenuSlider") as MenuSlider;
		
		stageSelectUI = GOTools.Get("StageSelectUI", "Transform") as Transform;
		
		posOffset = -1;
		
		arrowLeft = GOTools.Get("ArrowMenuLeft", "LevelSelectArrow") as LevelSelectArrow;
		arrowRight = GOTools.Get("ArrowMenuRight", "LevelSelectArrow") as LevelSelectArrow;
	}
	
	public virtual void  Start (){
		LayoutAdjustments();
	}
	
	public virtual void  Update (){
		double targetX  = 0;
		double glowAlpha  = 0;
		
		// Example: posOffset 1200 and menu x -1800 give targetX -600 and glowAlpha 0.25. The glow
		// reaches its cap of 0.5 once the menu is a full page past that point.
		if (posOffset != -1) {
			if (transformCache.localPosition.x < -posOffset) {
				targetX = transformCache.localPosition.x + posOffset;
				glowAlpha = Mathf.Clamp((float)(-targetX), 0, pageSpacing) / pageSpacing * 0.5f;
			}
			else {
				targetX = 0;
				glowAlpha = 0;
			}
		}
		
		// The UI eases toward targetX at 10 per second, so it drifts back to 0 when no offset
		// applies.
		float uiX  = Mathf.Lerp(stageSelectUI.localPosition.x, (float)targetX, 10 * Time.deltaTime);
		Vector3 uiPosition  = stageSelectUI.localPosition;
		uiPosition.x = uiX;
		stageSelectUI.localPosition = uiPosition;
		
		Color glowColor  = glow.gameObject.renderer.material.color;
		glowColor.a = (float)glowAlpha;
		glow.gameObject.renderer.material.color = glowColor;
	}
	
	public virtual void  CreateItems ( int index  ){
		Clear();
		// currentPage must be 0 on entry, as Awake and the end of this method leave it, because
		// CreateStageItem uses it to place each cell on its page.
		numPages = 0;
		
		world = Dreamland.worlds[index] as World;
		purchaseItem = Purchase.items[index];
		
		amount = world.stages.Length;
		items = new StageItem[amount];
		
		for (int i  = 0; i < amount; i++) {
			// Every tenth stage after the first starts a new page. For 25 stages, pages begin at
			// 10 and 20, which gives numPages 2 and three bullets.
			if (i % 10 == 0 && i != 0) {
				currentPage++;
				numPages ++;
				CreateUnlockScreen();
			}
			StageItem stageItem  = CreateStageItem(i);
		}
		pageMarker.CreateBullets(currentPage + 1);
		currentPage = 0;
		
		int firstBlocked  = world.FirstBlockedStageIndex();
		if (firstBlocked != -1) {
			// Offset is the x of the page before the one holding the first blocked stage, e.g.
			// firstBlocked 23 gives page 2 and 1200.
			posOffset = Mathf.Floor(firstBlocked / 10) * pageSpacing - pageSpacing;
		}
		else {
			posOffset = -1;
		}
	}
	
	public virtual StageItem CreateStageItem ( int index  ){
		StageItem stageItem  = null;
		
		// Example: stage 13 on page 1 has gridIndex 3, column 3 and row 0, so x is 600 - 400 +
		// 1200 = 1400 and y is 120.
		int gridIndex  = index % itemsPerPage;
		
		stageItem = GOTools.InstantiateAndGet(originalItem, "StageItem") as StageItem;
		stageItem.SetIndex(index);
		
		int col  = gridIndex % cols;
		int row  = (int)Mathf.Floor(gridIndex / cols);
		width = col * spacingX;
		height = row * spacingY;
		stageItem.name = "StageItem" + index;
		stageItem.transform.parent = transformCache;
		Vector3 position  = Vector3.zero;
		position.x = col * spacingX - 400 + currentPage * pageSpacing;
		position.y = row * (-spacingY) + 120;
		position.z = stageItem.transform.position.z;
		stageItem.transform.localPosition = position;
		
		items[index] = stageItem;
		
		return stageItem;
	}
	
	public virtual void  CreateUnlockScreen (){
		if (unlockScreens == null) {
			unlockScreens = new UnityScript.Lang.Array();
		}
		
		World world  = Dreamland.GetCurrentWorld();
		// Checks the first stage of the page being created; only a blocked first stage gets an
		// unlock screen.
		Stage stage  = world.stages[currentPage * 10];
		
		if (stage.state != StageState.BLOCKED) {
			return;
		}
		
		UnlockScreen unlockScreen  = GOTools.InstantiateAndGet(originalUnlockScreen, "UnlockScreen") as UnlockScreen;
		unlockScreen.transform.parent = transformCache;
		unlockScreen.transform.localPosition = new Vector3(currentPage * pageSpacing, 0, originalUnlockScreen.transform.localPosition.z);
		
		unlockScreen.SetIndex(currentPage);
		
		unlockScreens.Push(unlockScreen);
	}
	
	public virtual void  UpdateItems (){
		int delayCount  = 0;
		for (int i  = 0; i < items.Length; i++) {
			StageItem item  = items[i];
			
			if (item.state != item.stage.state) {
				item.state = item.stage.state;
				// Changed cells animate one after another, 0.3 seconds apart, in stage order.
				item.StartCoroutine_Auto(item.UpdateState(delayCount * 0.3f));
				
				delayCount++;
			}
		}
	}
	
	public virtual void  Clear (){
		// When items is null, the method returns before it looks at the unlock screens.
		if (items == null) {
			return;
		}
		
		for (int i  = 0; i < items.Length; i++) {
			StageItem stageItem  = items[i];
			Destroy(stageItem.gameObject);
		}
		
		if (unlockScreens == null) {
			return;
		}
		for (int i  = 0; i < unlockScreens.length; i++) {
			UnlockScreen unlockScreen  = unlockScreens[i] as UnlockScreen;
			Destroy(unlockScreen.gameObject);
		}
		unlockScreens = null;
	}
	
	public virtual void  StagesBought (){
		UpdateItems();
	}
	
	public virtual void  OnSelectPage ( int index  ){
		pageMarker.SetPage(index);
		
		if (index == 0)
			arrowLeft.Hide();
		else
			arrowLeft.Show();
		
		// numPages counts the pages after the first, so it equals the index of the last page.
		if (index == numPages)
			arrowRight.Hide();
		else
			arrowRight.Show();
	}
	
	private void  LayoutAdjustments (){
		// Only on iPad: moves each arrow 20 units inward and 30 down and sets its scale, with the
		// negative x scale mirroring the left arrow.
		if (Settings.platform != Platform.IPAD) return;
		
		Vector3 leftPosition  = arrowLeft.transform.position;
		leftPosition.x = arrowLeft.transform.position.x + 20;
		arrowLeft.transform.position = leftPosition;
		
		Vector3 rightPosition  = arrowRight.transform.position;
		rightPosition.x = arrowRight.transform.position.x - 20;
		arrowRight.transform.position = rightPosition;
		
		leftPosition = arrowLeft.transform.position;
		leftPosition.y = arrowLeft.transform.position.y - 30;
		arrowLeft.transform.position = leftPosition;
		
		rightPosition = arrowRight.transform.position;
		rightPosition.y = arrowRight.transform.position.y - 30;
		arrowRight.transform.position = rightPosition;
		
		arrowLeft.transform.localScale = new Vector3(-40, 40, 1);
		arrowRight.transform.localScale = new Vector3(40, 40, 1);
	}
}
