using UnityEngine;

public class SetLivesTimer : MonoBehaviour {

	tk2dTextMesh timer;

	// Use this for initialization
	void Start () {
		timer = gameObject.GetComponent<tk2dTextMesh>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Requires a LivesCounter to have run Awake, since Instance is set there.
		timer.text = LivesCounter.Instance.TimeRemainingToNextLife();
	}
}
