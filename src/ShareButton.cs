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
        // Hooks the tk2d click event; a click opens the URL of the device's platform.
        uiItem.OnClick += OpenURL;
	}

    void OpenURL()
    {
#if UNITY_IPHONE
        Application.OpenURL(iosUrl);
#else
        Application.OpenURL(androidUrl);
#endif
    }

	// Update is called once per frame
	void Update () 
    {
	 
	}
}
