/*
 * Runs the attached text mesh's text through ArabicFixer once at start, without translating or
 * reversing it.
 */
using ArabicSupport;
using UnityEngine;

public class Tk2dArabicFix : MonoBehaviour
{
    private tk2dTextMesh textMesh;
    // Use this for initialization
    void Start()
    {
        textMesh = gameObject.GetComponent<tk2dTextMesh>();
        textMesh.text = ArabicFixer.Fix(textMesh.text);

    }
}
