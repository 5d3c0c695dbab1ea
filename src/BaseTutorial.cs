/*
 * Shared helpers for the tutorial popups. Subclasses call them to slide the mask and content to a
 * point, swap the icon and texts, and reshape the mask's opening around a target. Every move,
 * scale and resize animates over 0.5 s with iTween, so positions change gradually rather than at
 * once. Text setters assign the raw string first and then pass the mesh to
 * LocalizedTk2dTextMesh.SetTranslatedText, so the string must be in place before translation runs.
 */
using UnityEngine;

public class BaseTutorial : MonoBehaviour 
{
	public GameObject tutorialMask;
	public GameObject content;
	public tk2dSprite icon;
	public tk2dTextMesh description;
	public tk2dUIItem actionButton;
	public tk2dTextMesh actionButtonText;

	/// <summary>
	/// Only x and y are given, applied as local coordinates, so the tween leaves z alone.
	/// </summary>
	public void MoveMaskTo(float x, float y)
	{
		iTween.MoveTo(tutorialMask, iTween.Hash("x",x,"y",y,"time",0.5f,"easeType",iTween.EaseType.easeInOutExpo, "isLocal", true));	
	}

	public void MoveContentTo(float x, float y)
	{
		iTween.MoveTo(content.gameObject, iTween.Hash("x",x,"y",y,"time",0.5f,"easeType",iTween.EaseType.easeInOutExpo, "isLocal", true));	
	}

	public void MoveTextTo(float x, float y)
	{
		iTween.MoveTo(description.gameObject, iTween.Hash("x",x,"y",y,"time",0.5f,"easeType",iTween.EaseType.easeInOutExpo, "isLocal", true));	
	}

	public void MoveScaleContent()
	{
		// ScaleFrom starts the icon at zero scale and springs it back to its current scale, which
		// gives a pop-in.
		iTween.ScaleFrom(icon.gameObject, iTween.Hash("x",0f,"y",0f,"time",0.5f,"easeType",iTween.EaseType.spring));	
	}

	public void AlignTextToCenter()
	{
		description.anchor = TextAnchor.MiddleCenter;
	}

	public void SetText(string newText)
	{
		description.text = newText;
		LocalizedTk2dTextMesh.SetTranslatedText(description);
	}

	public void SetActionButtonText(string newText)
	{
		actionButtonText.text = newText;
		LocalizedTk2dTextMesh.SetTranslatedText(actionButtonText);
	}

	public void SetIcon(string iconName)
	{
		icon.SetSprite(iconName);
	}

	/// <summary>
	/// Children are matched by exact name, and any other child is left untouched. Each width unit
	/// adds 40 to the side and corner offsets and 1 to the Top and Bottom scale. For example, width
	/// 2 moves Left to -620, Right to 1020, and the corners to x ±100.
	/// </summary>
	public void ResizeMaskGap(int width,int height)
	{
		int widthDifferenceRate = width * 40;
		int heightDifferenceRate = height * 40;

		foreach (Transform item in tutorialMask.transform) 
		{
			if(item.name == "Left")
			{
				iTween.MoveTo(item.gameObject, iTween.Hash("x", -540f - widthDifferenceRate, "time",0.5f,"easeType",iTween.EaseType.easeInOutExpo, "islocal",true));
			} 
			else if (item.name == "Right")
			{
				iTween.MoveTo(item.gameObject, iTween.Hash("x", 940f + widthDifferenceRate, "time",0.5f,"easeType",iTween.EaseType.easeInOutExpo, "islocal",true));
			}
			else if (item.name == "Top")
			{
				// Top and Bottom get the same target, and a call with (0,0) restores them to 1.5
				// by 14.25.
				iTween.ScaleTo(item.gameObject, iTween.Hash("x", 1.5f + width, "y", 14.25f + height, "time",0.5f,"easeType", iTween.EaseType.easeInOutExpo));
			}
			else if (item.name == "Bottom")
			{
				iTween.ScaleTo(item.gameObject, iTween.Hash("x", 1.5f + width, "y", 14.25f + height, "time",0.5f,"easeType", iTween.EaseType.easeInOutExpo));
			}
			else if (item.name == "RightTop")
			{
				iTween.MoveTo(item.gameObject, iTween.Hash("x", +20f + widthDifferenceRate, "y", +20f + heightDifferenceRate, "time",0.5f,"easeType", iTween.EaseType.easeInOutExpo, "islocal",true));
			}
			else if (item.name == "RightBottom")
			{
				iTween.MoveTo(item.gameObject, iTween.Hash("x", +20f + widthDifferenceRate, "y", -20f - heightDifferenceRate, "time",0.5f,"easeType", iTween.EaseType.easeInOutExpo, "islocal",true));
			}
			else if (item.name == "LeftTop")
			{
				iTween.MoveTo(item.gameObject, iTween.Hash("x", -20f - widthDifferenceRate, "y", +20f + heightDifferenceRate, "time",0.5f,"easeType", iTween.EaseType.easeInOutExpo, "islocal",true));
			}
			else if (item.name == "LeftBottom")
			{
				iTween.MoveTo(item.gameObject, iTween.Hash("x", -20f - widthDifferenceRate, "y", -20f - heightDifferenceRate, "time",0.5f,"easeType", iTween.EaseType.easeInOutExpo, "islocal",true));
			}
		}
	}
	
	/// <summary>
	/// This only deactivates the object and removes no event handlers, so subclasses unhook theirs
	/// before calling it.
	/// </summary>
	public void HideTutorial()
	{
		this.gameObject.SetActive (false);
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
