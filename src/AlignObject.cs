/*
 * Positions and scales an object once, at start, to fit the actual screen, and may move it under a
 * new parent afterwards. Align reads the screen's height-to-width ratio and snaps the object to a
 * screen edge through the tk2d camera. When the screen is wider than a 1.5 ratio, it shifts the
 * object by its itemIndex or scales it. It then starts a delayed reparenting coroutine if
 * parentToBe is set.
 */
using UnityEngine;
using System.Collections;


public class AlignObject : MonoBehaviour 
{
	public AlignSide alignSide;
	public FitType fitType;
	public int itemIndex;
	public float paddingY;
	float fitWidth;
	float fitHeight;

	public GameObject parentToBe;

	void Start () 
	{

		Align();

	}

	void Align()
	{
		float screenRatio = (float)Screen.height / (float)Screen.width;
		// fitRate is 1 at a ratio of exactly 1.5 and grows as the screen gets wider; for example,
		// a ratio of 1.3333 gives 960 / 853.3 = 1.125.
		float fitRate = 960 / (screenRatio * 640);


		// Edge cases read the world position of a screen corner; only Up and Down add paddingY.
		if (alignSide == AlignSide.Up)
		{
			transform.position = new Vector3(transform.position.x,tk2dCamera.Instance.camera.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0)).y + paddingY,transform.position.z);
		}
		if (alignSide == AlignSide.Down)
		{
			transform.position = new Vector3(transform.position.x,tk2dCamera.Instance.camera.ScreenToWorldPoint(new Vector3(0,0,0)).y+ paddingY,transform.position.z);	
		}
		if (alignSide == AlignSide.Left)
		{
			transform.position = new Vector3(tk2dCamera.Instance.camera.ScreenToWorldPoint(new Vector3(0,0,0)).x,transform.position.y,transform.position.z);
		}
		if (alignSide == AlignSide.Right)
		{
			transform.position = new Vector3(tk2dCamera.Instance.camera.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0)).x,transform.position.y,transform.position.z);
		}

		if (alignSide == AlignSide.HorizontalCenter)
		{
			// With itemIndex 2 and fitRate 1.125, x shifts by 2 * 0.125 * 640 = 160, truncated to
			// an int; the threshold here is 1.49, not the 1.5 used below.
			if (screenRatio<1.49f)
			{
				transform.localPosition = new Vector3((int)(transform.localPosition.x + (itemIndex * (fitRate-1) * 640)),transform.localPosition.y,transform.localPosition.z);
			}
		}

		if (fitType == FitType.Width)
		{
			// A tk2d sprite is scaled through its own scale property, and other objects through
			// the transform; z scale is kept.
			tk2dSprite tkSprite = gameObject.GetComponent<tk2dSprite>();
			if(screenRatio<1.5f)
			{
				if (tkSprite != null)
				{
					tkSprite.scale = new Vector3(fitRate,fitRate,transform.localScale.z);
				}
				else
					transform.localScale = new Vector3(fitRate,fitRate,transform.localScale.z);

				// This shift is independent of the centre case above, so an object that is both
				// HorizontalCenter and Width-fitted gets both shifts.
				transform.localPosition = new Vector3(transform.localPosition.x + (itemIndex * (fitRate-1) * 640),transform.localPosition.y,transform.localPosition.z);
			}
		}

        
        if(parentToBe!=null)
        {
			StartCoroutine(DelayedParentAssigning());
        }

    }

    /// <summary>
    /// After 0.1 s the object is parented to parentToBe, which keeps its world position, and then
    /// local x is zeroed so it sits on the parent's horizontal origin.
    /// </summary>
    IEnumerator DelayedParentAssigning()
    {
        yield return new WaitForSeconds(0.1f);
        transform.parent = parentToBe.transform;
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
    }

	void Update () {
	
	}
}
