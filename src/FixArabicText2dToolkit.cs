/*
 * Reshapes the text mesh's text for Arabic once at start; text set later is not reshaped.
 */
using UnityEngine;
using ArabicSupport;

public class FixArabicText2dToolkit : MonoBehaviour {

	private tk2dTextMesh textMesh;

	void Start () {
		textMesh = this.gameObject.GetComponent<tk2dTextMesh>();
		textMesh.text = ArabicFixer.Fix(textMesh.text);
	}
	
	void Update () {
	
	}
}
