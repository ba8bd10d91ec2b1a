using UnityEngine;

/// <summary>
/// Sets the camera's viewport rectangle and orthographic size to the screen area
/// spanned by the two transforms, as seen from the source camera.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		// Keep the parameters updated as the camera moves
		if (topLeft != null && bottomRight != null)
		{
			// Only update the viewport rect if the anchors are present
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 topLeftPos = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 bottomRightPos = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Screen y grows upward, so the bottom edge comes from bottomRight. Example: on an
				// 800x600 screen, anchors at (100,500) and (300,200) give x 0.125, y 0.333, width
				// 0.25 and height 0.5.
				Rect rect = new Rect(topLeftPos.x / Screen.width, bottomRightPos.y / Screen.height,
					(bottomRightPos.x - topLeftPos.x) / Screen.width,
					(topLeftPos.y - bottomRightPos.y) / Screen.height);

				// The orthographic size scales with the viewport's share of screen height.
				float size = fullSize * rect.height;

				// Assigned only on change, because this runs every frame.
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				// Disable the camera if the anchor is inactive
				mCam.enabled = false;
			}
		}
	}
}
