/*
 * Picks the background sprite once at start from the current level number: levels below 20 show
 * "Beach", all others "Forest".
 */
using UnityEngine;

public class BackgroundChanger : MonoBehaviour {

	private tk2dSprite sprite;
	
	void Start () {
		
		sprite = GetComponent<tk2dSprite>();
		
		if (GameDataManagement.currentLevel < 20) {
			sprite.spriteId = sprite.GetSpriteIdByName("Beach");
		} else {
			sprite.spriteId = sprite.GetSpriteIdByName("Forest");
		}
		
	}
	
	void Update () {
	}
}
