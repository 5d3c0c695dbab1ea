using UnityEngine;

/// <summary>
/// The stars shop, opened when a balance can't pay for an item.
/// </summary>
public class StarsPopup : MonoBehaviour
{
    public static StarsPopup Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Popup()
    {
        ScreenManager.PopUp(gameObject);
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(gameObject, Vector3.one, .5f);
    }

    public void Close()
    {
        // This popup is the top one while it is open, so Back closes it.
        ScreenManager.Instance.Back();
    }

    public void Buy(string productId)
    {
        GameIAP.Purchase(productId);
    }
}
