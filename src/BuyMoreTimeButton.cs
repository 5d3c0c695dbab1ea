/*
 * Hooks the tk2dUIItem on this object so that a click opens BuyMoreTimePopup. Awake publishes this
 * component as the static Instance.
 */
using UnityEngine;

/// <summary>
/// Top-bar button that opens BuyMoreTimePopup.
/// </summary>
public class BuyMoreTimeButton : MonoBehaviour
{
    public static BuyMoreTimeButton Instance;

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
        BuyMoreTimePopup.Instance.Popup();
    }
}
