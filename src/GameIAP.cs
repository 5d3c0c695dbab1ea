using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the stars balance and the store's prices for the product ids the scene lists.
/// </summary>
public class GameIAP : MonoBehaviour
{
    public static int stars
    {
        get { return PlayerPrefs.GetInt("Stars", 0); }
        set { PlayerPrefs.SetInt("Stars", value); }
    }

    public static Dictionary<string, string> localPrices = new Dictionary<string, string>();

    public delegate void ProductsLoaded();
    public static event ProductsLoaded OnProductsLoadEvent;

    public string[] productIds;

    void Start()
    {
        foreach (KeyValuePair<string, string> price in AppStore.QueryPrices(productIds))
            localPrices[price.Key] = price.Value;

        // LocalPrice reads a price as soon as the event comes, so it is raised only once some are known.
        if (OnProductsLoadEvent != null && localPrices.Count > 0)
            OnProductsLoadEvent();
    }

    public static void Purchase(string productId)
    {
        // The store stand-in never reports a purchase as paid.
        if (!AppStore.Purchase(productId) && BuyMessage.Instance != null)
            BuyMessage.Instance.Popup("The purchase was not completed.");
    }
}
