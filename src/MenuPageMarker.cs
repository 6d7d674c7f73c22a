/*
 * Draws a row of numbered page bullets and highlights the current one. Awake finds a template
 * bullet in the scene, hides it and builds five clones. CreateBullets can rebuild the row with any
 * count: it destroys the old clones first and ends on page 0. SetPage then enlarges and brightens
 * one bullet and shrinks and dims the rest.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Dreamland/LevelSelect/MenuPageMarker")]
public class  MenuPageMarker  : MonoBehaviour{
	private GameObject originalBullet;
	private GameObject[] bullets;
	private Transform transformCache;
	private int spacing;
	private int currentPage;
	
	
	
	public virtual void  Awake (){
		useGUILayout = false;
		originalBullet = GameObject.Find("MenuPageBullet");
		transformCache = transform;
		spacing = 40;
		
		GOTools.Hide(originalBullet);
		CreateBullets(5);
	}
	
	public virtual void  CreateBullets ( int amount  ){
		// The template is shown while it is cloned and hidden again afterwards, so the clones are
		// copied from a visible object.
		GOTools.Show(originalBullet);
		
		ClearBullets();
		bullets = new GameObject[amount];
		
		// Centres the row on the parent: with 3 bullets startX is 40, which gives x positions of
		// -40, 0 and 40.
		float startX  = (amount - 1) * spacing / 2;
		
		for (int i  = 0; i < amount; i++) {
			GameObject bulletClone  = Instantiate(originalBullet, originalBullet.transform.position, originalBullet.transform.rotation) as GameObject;
			bulletClone.transform.parent = transformCache;
			
			float posX  = i * spacing - startX;
			
			Vector3 localPosition  = bulletClone.transform.localPosition;
			localPosition.x = posX;
			bulletClone.transform.localPosition = localPosition;
			bulletClone.name = "MenuPageBullet" + i;
			bullets[i] = bulletClone;
			
			// Each bullet needs a TextMesh among its children; labels count from 1.
			TextMesh textMesh  = (bulletClone.GetComponentsInChildren(typeof(TextMesh))[0] as TextMesh);
			textMesh.text = (i + 1) + "";
		}
		
		GOTools.Hide(originalBullet);
		SetPage(0);
	}
	
	public virtual void  ClearBullets (){
		if (bullets == null) {
			return;
		}
		for (int i  = 0; i < bullets.Length; i++) {
			Destroy(bullets[i]);
		}
		bullets = null;
	}
	
	/// <summary>
	/// index must be a valid bullet index, and CreateBullets must already have run so that bullets
	/// is not null.
	/// </summary>
	public virtual void  SetPage ( int index  ){
		GameObject bullet  = bullets[index];
		
		for (int i  = 0; i < bullets.Length; i++) {
			if (i != index) {
				DeselectBullet(bullets[i]);
			}
			else {
				SelectBullet(bullets[i]);
			}
		}
	}
	
	private void  SelectBullet ( GameObject   bullet  ){
		
		Tweener.ScaleTo(bullet.transform, new Vector3(30, 30, 1), 0.3f, Curve.BACK_OUT).Start();
		
		Tweener.AlphaTo(bullet.gameObject, 1, 0.2f, Curve.LINEAR).Start();
		
		TextMesh textMesh  = (bullet.GetComponentsInChildren(typeof(TextMesh))[0] as TextMesh);
		Tweener.AlphaTo(textMesh.gameObject, 1, 0.2f, Curve.LINEAR).Start();
	}
	
	private void  DeselectBullet ( GameObject   bullet  ){
		
		Tweener.ScaleTo(bullet.transform, new Vector3(20, 20, 1), 0.3f, Curve.BACK_OUT).Start();
		
		Tweener.AlphaTo(bullet.gameObject, 0.5f, 0.2f, Curve.LINEAR).Start();
		
		TextMesh textMesh  = (bullet.GetComponentsInChildren(typeof(TextMesh))[0] as TextMesh);
		Tweener.AlphaTo(textMesh.gameObject, 0.3f, 0.2f, Curve.LINEAR).Start();
	}
}
