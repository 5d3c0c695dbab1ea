using UnityEngine;

/// <summary>
/// Notice raised when a time level runs out of time: buy more time or give up.
/// </summary>
public class TimeIsUp : MonoBehaviour
{
    public static TimeIsUp Instance;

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
        ScreenManager.HideExtraThings();
    }

    public void BuyTime()
    {
        HidePopup();
        BuyMoreTimePopup.Instance.Popup();
    }

    public void GiveUp()
    {
        HidePopup();
        FailedPopup.Instance.Popup();
    }

    private void HidePopup()
    {
        transform.position = new Vector3(5000, transform.position.y, transform.position.z);
        ScreenManager.Instance.NullThePopup();
    }
}
