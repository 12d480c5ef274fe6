/*
 * Displays a gift price followed by a sprite tag, coloured red when CoinsManager.gifts is below
 * it. A price of zero shows the localized "Free" string instead of a number.
 */
using UnityEngine;
using TMPro;

public class PriceGifts : MonoBehaviour
{
    [HideInInspector] public TextMeshProUGUI text_price;
    private int FullPrice;

    private void Awake()
    {
        text_price = GetComponent<TextMeshProUGUI>();
    }

    public void UpdatePrice(int price)
    {
        FullPrice = price;
        if (price == 0)
        {
            text_price.text = Localization.GetString("Free");
        }
        else
        {
            text_price.text = NumberFormat.UpdateNumber(price) + "<sprite=0>";
        }
        UpdatePriceColor();
    }

    public void UpdatePriceColor()
    {
        if (CoinsManager.gifts < FullPrice)
        {
            text_price.color = Color.red;
        }
        else
        {
            text_price.color = Color.white;
        }
    }

}
