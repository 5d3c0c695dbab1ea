/*
 * Sets the tk2d camera zoom once in Awake from the height-to-width ratio of the camera's target
 * resolution, then applies it with UpdateCameraMatrix.
 */
using UnityEngine;

public class CameraAspectRatioFixer : MonoBehaviour
{
	private tk2dCamera tkCamera;

	public float ratio;
	public float suggestedZoomFactor;
	
	public float screenWidth;
	public float screenHeight;
	
	private void Awake ()
	{
		this.tkCamera = tk2dCamera.Instance;
		screenWidth = tkCamera.TargetResolution.x;
		screenHeight = tkCamera.TargetResolution.y;
		Fix ();
	}

	private void Update ()
	{
	}

	private void Fix ()
	{
		ratio = screenHeight / screenWidth;

		// Layouts taller than 2:3 fit the width to 640, so 640x1136 gives ratio 1.775 and zoom 1.
		// Others fit the height to 960, so 768x1024 gives 1024/960 ≈ 1.07.
		if (ratio > 1.5f) {
			Debug.Log(UnityEngine.Screen.width);
			suggestedZoomFactor = screenWidth / 640f;
			this.tkCamera.ZoomFactor = suggestedZoomFactor;
		}
		else {
			suggestedZoomFactor = screenHeight / 960f;
			this.tkCamera.ZoomFactor =suggestedZoomFactor;
		}
		
		this.tkCamera.UpdateCameraMatrix ();

	}

}
