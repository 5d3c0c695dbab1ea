using UnityEngine;

public class LocalPrice : MonoBehaviour
{
    public string productId;

    private tk2dTextMesh textMesh;
    string formattedPrice;

    /// <summary>
    /// Runs once. It unsubscribes itself so later product loads do not rewrite the text.
    /// </summary>
    void SetTextMesh() {
        formattedPrice = GameIAP.localPrices [productId];
        textMesh.text = formattedPrice;
        Debug.Log("Updated price text: "+formattedPrice);
            GameIAP.OnProductsLoadEvent -= SetTextMesh;
    }

    // A price text destroyed before the products load leaves the static event too.
    void OnDestroy()
    {
        GameIAP.OnProductsLoadEvent -= SetTextMesh;
    }
    // Use this for initialization
    void Start()
    {
        textMesh = GetComponent<tk2dTextMesh>();

        GameIAP.OnProductsLoadEvent += SetTextMesh;

        // Prices can already be loaded before Start; in that case the text is set now instead of
        // waiting for the event.
        if (GameIAP.localPrices.Count > 0) {
            SetTextMesh();
        }
    }

    // Update is called once per frame
    void Update()
    {       


    }
}
