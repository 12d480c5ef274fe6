/*
 * Displays the price string that IAPManager returns for the serialized priceID. The text refreshes
 * only when UpdatePrice is called.
 */
using UnityEngine;
using TMPro;

public class PriceReal : MonoBehaviour {
    [HideInInspector] public TextMeshProUGUI text_price;
    [SerializeField] private int priceID;

    private void Awake()
    {
        text_price = GetComponent<TextMeshProUGUI>();
    }

    public void UpdatePrice()
    {
        text_price.text = IAPManager.Instance.GetProductPrice(priceID);
    }

}
