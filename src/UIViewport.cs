using UnityEngine;

/// <summary>
/// Viewport emulator -- attaches to a child camera, and the camera will appear to see the space that is between the two transforms.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// The camera used to draw everything.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top-left corner of the area that the camera will take into consideration.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom-right corner of the area that the camera will take into consideration.
	/// </summary>

	public Transform bottomRight;
	
	/// <summary>
	/// Multiplier applied to the viewport's height to get the camera's orthographic size.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	// Use this for initialization
	void Start ()
	{
		mCam = GetComponent<Camera>();
		// Screen positions of the markers are measured through this camera, falling back to the
		// main camera.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	void LateUpdate ()
	{
		// Without both markers the camera is left in whatever state it last had.
		if (topLeft != null && bottomRight != null)
		{
			// Active? Turn on the camera
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 corner0 = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 corner1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Rect y comes from the bottom-right corner because screen y grows upward.
				// Example: on a 1000x500 screen with corners at (100,400) and (600,100), the rect
				// is x 0.1, y 0.2, width 0.5, height 0.6.
				float x = corner0.x / Screen.width;
				float y = corner1.y / Screen.height;
				float width = (corner1.x - corner0.x) / Screen.width;
				float height = (corner0.y - corner1.y) / Screen.height;

				Rect rect = new Rect(x, y, width, height);
				// Orthographic size follows the fraction of screen height the viewport covers, so
				// content keeps its on-screen scale as the area is resized.
				float s = (fullSize * rect.height);

				// Properties are written only when they change, so an unchanged frame assigns
				// nothing to the camera.
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != s) mCam.orthographicSize = s;
				mCam.enabled = true;
			}
			// Inactive? Turn off the camera
			else mCam.enabled = false;
		}
	}
}
