/*
 * One palette button in the level editor. Selecting it sets LevelEditor's paint to its SpotType,
 * and each frame it shows full opacity and its marker only while it is the selected tool.
 */
using UnityEngine;

public class LevelTool : MonoBehaviour {

	public SpotType tool = SpotType.NoHole;

	public tk2dSprite sprite;
	public GameObject marker;
	
	private tk2dSprite arrow;

	void Start () {
		
		name = "Tool: " + tool.ToString();
		
		sprite = GetComponent<tk2dSprite>();
		
		ChangeLook();
		
		// A missing "Arrow" child makes the lookup throw; the catch swallows it, so arrow stays
		// null and Update skips it.
		try {
			arrow = transform.FindChild("Arrow").GetComponent<tk2dSprite>();
		} catch {
		}
		
	}
	
	void Update () {
		if (LevelEditor.Instance.paint == tool) {
			sprite.color = new Color(1f, 1f, 1f, 1f);
			if (arrow != null) {
				arrow.color = new Color(arrow.color.r, arrow.color.g, arrow.color.b, 1f);
			}			
			marker.SetActive(true);
		} else {
			// Unselected tools drop to half alpha, and the arrow keeps its own color.
			sprite.color = new Color(1f, 1f, 1f, 0.5f);
			if (arrow != null) {
				arrow.color = new Color(arrow.color.r, arrow.color.g, arrow.color.b, 0.5f);
			}
			marker.SetActive(false);
		}
	}
	
	void ChangeTool() {
		LevelEditor.Instance.paint = tool;
	}
	
	/// <summary>
	/// Tool types without a branch keep the sprite set in the scene.
	/// </summary>
	void ChangeLook() {
		
		if (tool == SpotType.NoHole) {
			sprite.spriteId = sprite.GetSpriteIdByName("oval");
		} else if (tool == SpotType.Hole) {
			sprite.spriteId = sprite.GetSpriteIdByName("Hole-Empty");
		}else if (tool == SpotType.Goal) {
			sprite.spriteId = sprite.GetSpriteIdByName("Goal-Full");
		}else if (tool == SpotType.NoBall) {
			sprite.spriteId = sprite.GetSpriteIdByName("No-Ball");
		} else if (tool == SpotType.WhiteBall) {
			sprite.spriteId = sprite.GetSpriteIdByName("Ball-White");
		} else if (tool == SpotType.BlackBall) {
			sprite.spriteId = sprite.GetSpriteIdByName("Ball-Black");
		} else if (tool == SpotType.RedBall) {
			sprite.spriteId = sprite.GetSpriteIdByName("Ball-Red");
		} else if (tool == SpotType.BlueBall) {
			sprite.spriteId = sprite.GetSpriteIdByName("Ball-Blue");
		}
		
	}

}
