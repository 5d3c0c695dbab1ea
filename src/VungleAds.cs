using UnityEngine;

/// <summary>
/// Start and Update hold no code, so this component does nothing.
/// </summary>
public class VungleAds : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
