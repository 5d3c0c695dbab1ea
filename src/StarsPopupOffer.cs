/// <summary>
/// Opens the stars shop once a run when the balance can't pay for the cheapest item.
/// </summary>
public static class StarsPopupOffer
{
    public static bool offered;
    private const int cheapestItem = 19;

    public static void TryOfferIfApplicable()
    {
        if (!offered && GameIAP.stars < cheapestItem && StarsPopup.Instance != null)
        {
            offered = true;
            StarsPopup.Instance.Popup();
        }
    }
}
