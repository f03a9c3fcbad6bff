/*
 * Fills one news entry from a data item, places its bottom divider below the body text, and sizes
 * its collider to the entry.
 */
using UnityEngine;

public class UINewsItem : CalletorBehaviour {
	private const float cBottomBarFloorPos = -107.0f;

	public UISprite Icon;
	public UILabel LblDate;
	public UILabel LblTitle;
	public UILabel LblBodyText;
	public UISprite LineBottom;
	public UISprite LineTop;

	public NewsMenu NewsMenuParent { get; set; }

	protected override void Awake() {
		base.Awake();
	}

	public void Init(HakitsuNewsItem news) {
		Icon.spriteName = news.Icon;
		LblDate.text = news.Date;
		LblTitle.text = news.Title;
		LblBodyText.text = news.BodyText;

		// Adjust for the size of the body text
		Bounds bodyBounds = NGUIMath.CalculateAbsoluteWidgetBounds(LblBodyText.transform);
		float bodyBoundsHeight = bodyBounds.extents.y * 2.0f;

		Vector3 bottomBarPos = LineBottom.transform.localPosition;

		// The bottom line sits 10 units below the body. With the top line at 0 and a 120-unit body
		// it lands at -130, below -107, and moves; a 50-unit body gives -60 and leaves it in
		// place.
		bottomBarPos.y = LineTop.transform.localPosition.y - bodyBoundsHeight - 10.0f;

		if(bottomBarPos.y < cBottomBarFloorPos) {
			LineBottom.transform.localPosition = bottomBarPos;
		}

		Bounds newsEntryBounds = NGUIMath.CalculateRelativeWidgetBounds(transform);

		((BoxCollider)collider).center = newsEntryBounds.center;
		((BoxCollider)collider).extents = newsEntryBounds.extents;

		UIPanel panel = GetComponent<UIPanel>();
		if(panel != null) {
			DestroyObject(panel);
		}
	}

	public float BoundsHeight() {
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
		// Returns half the height, since extents measure from the centre.
		return bounds.extents.y;
	}

	private void OnPress(bool isDown) {
		if(!isDown) {
			NewsMenuParent.OnReleaseOfDraggablePanel();
		}
	}
}
