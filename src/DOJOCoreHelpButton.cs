/*
 * Keeps a screen-space help button over a 3D object in the dojo. Each frame it projects the
 * object's world position through the active dojo camera into viewport coordinates, then back
 * through the UI camera into world space. The button's own z is kept, so it stays on its UI layer.
 */
using UnityEngine;

using P31RestKit.MiniJSON;
using P31RestKit.PurchaseBackend.PurchasableItems;

[RequireComponent(typeof(HelpPoint))]
public class DOJOCoreHelpButton : CalletorBehaviour
{
	[HideInInspector]
	public GameObject Object3DtoTrack;

	public Camera UiCamera;

	float zPosition;

	HelpPoint mHelpPoint;

	protected override void Awake()
	{
		base.Awake();
		// Captured once, so that the depth the button was placed at survives every later
		// reposition.
		zPosition = transform.position.z;
		mHelpPoint = GetComponent<HelpPoint>();
	}

	public void Update ()
   {
		// When the help child is hidden, nothing is tracked, which leaves the button wherever it
		// last was.
		if(!mHelpPoint.ChildObject.activeSelf)
		{
			return;
		}

		if(Object3DtoTrack == null)
		{
			// If there is no target, the help child is switched off, so the button disappears
			// rather than freezing at a stale position.
			if(mHelpPoint.ChildObject.activeSelf)
			{
				mHelpPoint.ChildObject.SetActive(false);
			}
			return;
		}

		Camera activeCamera = DojoCameraManager.Get().FetchActiveCamera();

		// Viewport coordinates run 0 to 1, so an object at the centre of the dojo view, (0.5,
		// 0.5), maps to the centre of the UI camera's view whatever the resolutions are.
		Vector3 viewPortPosition = activeCamera.WorldToViewportPoint(Object3DtoTrack.transform.position);
		Vector3 converetedWorldPosition = UiCamera.ViewportToWorldPoint(viewPortPosition);
		converetedWorldPosition.z = zPosition;
		transform.position = converetedWorldPosition;
	}
}
