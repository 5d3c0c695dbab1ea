using UnityEngine;

/// <summary>
/// Notice raised when a moves level runs out of moves: buy more moves or give up.
/// </summary>
public class OutOfMoves : MonoBehaviour
{
    public static OutOfMoves Instance;
    private bool buying;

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

    public void BuyMoves()
    {
        HidePopup();
        BuyMoreMovesPopup.Instance.Popup();
        buying = true;
    }

    // A buy cancelled from this notice leaves no moves: the notice comes back, the game still paused.
    void Update()
    {
        if (buying && BuyMoreMovesPopup.Instance.transform.position.x != 0)
        {
            buying = false;
            if (GameController.Instance.numberOfMoves <= 0)
            {
                GameController.Instance.PauseGame();
                Popup();
            }
        }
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
