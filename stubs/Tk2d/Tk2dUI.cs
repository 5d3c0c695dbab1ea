// Stand-in for the 2D Toolkit (tk2d) camera and UI: buttons clicked by the host, the camera's zoom
// applied to its Camera, and the scrollable area's content measured from its children.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event System.Action OnClick;

	// Host side: what a tap on the button does.
	public void Click()
	{
		if (OnClick != null)
		{
			OnClick();
		}
	}
}

public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera Instance;

	public Vector2 TargetResolution = new Vector2(640, 960);
	public float ZoomFactor = 1f;

	void Awake()
	{
		Instance = this;
		UpdateCameraMatrix();
	}

	// One world unit a pixel at zoom 1.
	public void UpdateCameraMatrix()
	{
		Camera cam = camera;
		if (cam != null)
		{
			cam.orthographicSize = 480f / ZoomFactor;
		}
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float ContentLength;

	// The span of the content's children along x, 0 with none.
	public float MeasureContentLength()
	{
		if (contentContainer == null)
		{
			return 0f;
		}
		bool any = false;
		float min = 0f, max = 0f;
		foreach (Transform child in contentContainer.transform)
		{
			float x = child.localPosition.x;
			if (!any || x < min)
			{
				min = x;
			}
			if (!any || x > max)
			{
				max = x;
			}
			any = true;
		}
		return max - min;
	}
}
