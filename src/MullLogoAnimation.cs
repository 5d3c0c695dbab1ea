using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component does no work.
/// </summary>
public class MullLogoAnimation : MonoBehaviour {

	private int letterNumber; 


	// Use this for initialization
	void Start () {
        
        
	}
	
	// Update is called once per frame
	void Update () {
       
	}
}
