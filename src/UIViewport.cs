using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it only draw into the specified panel, restricting its size to it.
/// Only works with cameras that have an orthographic projection.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Source camera used to pull values such as field of view and near/far planes.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Transform that will serve as the top-left corner of the camera's viewport.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Transform that will serve as the bottom-right corner of the camera's viewport.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Normalized fullSize, that corresponds to 1 in the camera's size.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		// With no source camera assigned, the main camera is used; LateUpdate reads from it
		// without a null check.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			var v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			var v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so bottom-right gives the rect's bottom and v0.y minus v1.y
			// its height. On a 1000x500 screen, v0 (100,400) and v1 (500,100) give the rect (0.1,
			// 0.2, 0.4, 0.6).
			var rect = new Rect(v0.x / Screen.width, v1.y / Screen.height, (v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);
			// The orthographic size follows the share of screen height: fullSize 1 with height 0.6
			// gives 0.6.
			var size = fullSize * rect.height;

			// Assigning only on change avoids rewriting the camera every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
