/*
 * Shows a translated text message in a popup and puts the panel back where it started when closed.
 * Awake records the panel's scene position. Popup centres the panel at x=0, y=0 with a scale-in.
 * Close returns it to the recorded position before asking ScreenManager to go back.
 */
using UnityEngine;

public class BuyMessage : MonoBehaviour
{
	#region Singleton
	public static BuyMessage Instance;
	#endregion
	public tk2dTextMesh textMesh;
    private Vector3 originalPosition = Vector3.one;
    private GameObject popupBefore;

	private void Awake()
	{
		Instance = this;
        originalPosition = transform.position;
	}

	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
	}

    public void Popup(string message)
    {
        textMesh.text = message;
        LocalizedTk2dTextMesh.SetTranslatedText(textMesh);
        popupBefore = ScreenManager.GetPopup();
        ScreenManager.PopUp(gameObject);
        transform.position = new Vector3(0, 0, transform.position.z);
        transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(gameObject, Vector3.one, .5f);
        // The game is paused only when the loaded scene is named "Semi Gameplay"; in any other
        // scene the popup opens without pausing.
        if(Application.loadedLevelName == "Semi Gameplay")
        GameController.Instance.PauseGame();
    }

    private void ClosePopup()
    {
        ScreenManager.Instance.Back();
    }

    public void Close()
    {
		HidePopup();
        ScreenManager.Instance.Back();
    }

    private void HidePopup()
    {
        transform.position = originalPosition;
    }
}
