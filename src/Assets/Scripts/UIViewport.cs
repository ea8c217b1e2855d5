using UnityEngine;

/// <summary>
/// Add this script to a camera in order use the UI's pixel coordinates system instead of the world space when using an orthographic camera (similar to Unity 2D).
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera to sync up to.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Optional top-left point, used with screen size-independent stretching.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Optional bottom-right point, used with screen size-independent stretching.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// The value that the camera's orthographicSize would be set to if the camera were at full screen size.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Sync the camera's values up with the ones specified by the source camera.
	/// </summary>

	void LateUpdate ()
	{
		// Without both corners the camera is left untouched.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Converts screen points to a normalized viewport rect. On 800x600, tl (100,500) and
			// br (300,200) give x 0.125, y 0.333, width 0.25, height 0.5.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// The orthographic size scales with the rect height, keeping world scale consistent
			// with full screen. With a height of 0.5 and fullSize 1, the size is 0.5.
			float size = fullSize * rect.height;
			// Values are assigned only when they change.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
