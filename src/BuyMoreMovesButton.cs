/*
 * Hooks the tk2dUIItem on this same object so that a click opens BuyMoreMovesPopup. Awake
 * publishes this component as the static Instance.
 */
using UnityEngine;

/// <summary>
/// Top-bar button that opens BuyMoreMovesPopup.
/// </summary>
public class BuyMoreMovesButton : MonoBehaviour
{
    public static BuyMoreMovesButton Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GetComponent<tk2dUIItem>().OnClick += OnClick;
    }

    void OnClick()
    {
        BuyMoreMovesPopup.Instance.Popup();
    }
}
