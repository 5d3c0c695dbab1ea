using UnityEngine;

public class ShareButton : MonoBehaviour 
{

    private tk2dUIItem uiItem;
    public string androidUrl;
    public string iosUrl;

	// Use this for initialization
	void Start () 
    {
        uiItem = GetComponent<tk2dUIItem>();
        // Hooks the tk2d click event; every click opens androidUrl.
        uiItem.OnClick += OpenURL;
	}

    void OpenURL()
    {
        Application.OpenURL(androidUrl);
    }

	// Update is called once per frame
	void Update () 
    {
	 
	}
}
