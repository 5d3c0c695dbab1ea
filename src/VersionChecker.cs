using UnityEngine;

public class VersionChecker : MonoBehaviour 
{
    tk2dTextMesh versionTextMesh;
	// Use this for initialization
	void Start () 
    {
        versionTextMesh = gameObject.GetComponent<tk2dTextMesh>();
        // Set once in Start from the hard-coded CurrentBundleVersion string.
        versionTextMesh.text = CurrentBundleVersion.version;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
