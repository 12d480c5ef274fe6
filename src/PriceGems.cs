/*
 * Displays a gem price followed by a sprite tag. The text turns red when CoinsManager.gems is
 * below the price and white otherwise.
 */
using UnityEngine;
using TMPro;

public class PriceGems : MonoBehaviour
{
    [HideInInspector] public TextMeshProUGUI text_price;
    /// <summary>
    /// This is serialized so an inspector-set price can be coloured by UpdatePriceColor without
    /// calling UpdatePrice, which is how MenuShopNoGifts uses it.
    /// </summary>
    [SerializeField] private int FullPrice;

    private void Awake()
    {
        text_price = GetComponent<TextMeshProUGUI>();
    }

    public void UpdatePrice(int price)
    {
        FullPrice = price;
        text_price.text = NumberFormat.UpdateNumber(price) + "<sprite=0>";
        UpdatePriceColor();
    }

    public void UpdatePriceColor()
    {
        if (CoinsManager.gems < FullPrice)
        {
            text_price.color = Color.red;
        }
        else
        {
            text_price.color = Color.white;
        }
    }

}
