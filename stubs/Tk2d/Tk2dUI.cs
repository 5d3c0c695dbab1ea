// Stand-in for the 2D Toolkit (tk2d) camera and UI: buttons clicked by the host, the camera's zoom
// applied to its Camera, and the scrollable area: its content measured from its children and dragged
// along x.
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

	float restX, grabX, grabContentX;
	bool dragging;

	void Start()
	{
		restX = contentContainer.transform.localPosition.x;
	}

	// A drag that starts on the area's collider moves the content along x with the pointer: no
	// further right than where it rests, no further left than brings the last entry (ContentLength
	// past the first) to the camera's right edge.
	void Update()
	{
		Camera cam = Camera.main;
		if (!Input.GetMouseButton(0) || cam == null)
		{
			dragging = false;
			return;
		}
		Transform content = contentContainer.transform;
		float x = cam.ScreenToWorldPoint(Input.mousePosition).x;
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			dragging = Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity) && hit.collider.gameObject == gameObject;
			grabX = x;
			grabContentX = content.localPosition.x;
			return;
		}
		float min, max;
		if (!dragging || !Span(out min, out max))
		{
			return;
		}
		float rightEdge = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
		float lowest = content.localPosition.x + rightEdge - (content.position.x + min + ContentLength);
		Vector3 p = content.localPosition;
		p.x = System.Math.Max(System.Math.Min(grabContentX + x - grabX, restX), System.Math.Min(lowest, restX));
		content.localPosition = p;
	}

	// The span of the content's children along x, 0 with none.
	public float MeasureContentLength()
	{
		float min, max;
		return Span(out min, out max) ? max - min : 0f;
	}

	bool Span(out float min, out float max)
	{
		bool any = false;
		min = max = 0f;
		if (contentContainer == null)
		{
			return false;
		}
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
		return any;
	}
}
