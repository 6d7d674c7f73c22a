/*
 * Shows the lock details for one pack of ten stages: the world's current star total, the stars
 * required for the pack, and the first and last stage numbers in it. On iPad the screen is scaled
 * to 0.9.
 */
using UnityEngine;

[AddComponentMenu("Dreamland/LevelSelect/UnlockScreen")]public class UnlockScreen : MonoBehaviour
{
	public int index;
	public TextMesh starsCurrent;
	public TextMesh starsCurrentShadow;
	public TextMesh starsNeeded;
	public TextMesh starsNeededShadow;
	public TextMesh amountFrom;
	public TextMesh amountTo;
	public virtual void Awake()
	{
		useGUILayout = false;
		LayoutAdjustments();
	}
	public virtual void SetIndex(int index)
	{
		this.index = index;
		starsCurrent.text = Dreamland.GetCurrentWorld().GetTotalStars() + string.Empty;
		starsCurrentShadow.text = starsCurrent.text;
		starsCurrentShadow.renderer.material.color = new Color(62f / 255f,50f / 255f,38f / 255f,1f);
		// The stars needed grow linearly with the pack index; if starsForUnblockPacks were 30,
		// pack 2 would need 60.
		starsNeeded.text = Settings.starsForUnblockPacks * index + string.Empty;
		starsNeededShadow.text = starsNeeded.text;
		starsNeededShadow.renderer.material.color = new Color(124f / 255f,100f / 255f,76f / 255f,1f);
		// Pack index 2 covers stages 21 to 30, numbered from 1.
		amountFrom.text = index * 10 + 1 + string.Empty;
		amountTo.text = index * 10 + 10 + string.Empty;
	}
	private void LayoutAdjustments()
	{
		if (Settings.platform != Platform.IPAD)
		{
			return;
		}
		transform.localScale = new Vector3(0.9f,0.9f,1);
	}
}
