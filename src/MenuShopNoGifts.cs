/*
 * Shows a shop panel when the player lacks gifts. Show sets the static open flag, displays the
 * panel, fills a localized shortfall message with the formatted amount, and turns on one gift
 * offer chosen by comparing that amount with stored shop thresholds. Hide clears the flag and
 * hides the panel.
 */
using UnityEngine;
using TMPro;

public class MenuShopNoGifts : MonoBehaviour
{
    [SerializeField] private GameObject[] gifts;
    [SerializeField] private TextMeshProUGUI text_missing;
    private PriceGems[] price_gems;
    public static bool isActive = false;

    public static MenuShopNoGifts Instance
    {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;
        price_gems = GetComponentsInChildren<PriceGems>();
    }

    private void Start()
    {
        for (int i = 0; i < price_gems.Length; i++)
        {
            price_gems[i].UpdatePriceColor();
        }
        enabled = false;
    }

    public void Show(int value)
    {
        isActive = true;
        UIManager.ShowUI(UIManager.id.menuShopNoGifts);
        text_missing.text = string.Format(Localization.GetString("GiftsMis"), NumberFormat.UpdateNumber(value));

        // All offers are turned off first so that only the one picked below stays visible.
        for (int i = 0; i < gifts.Length; i++)
        {
            if (gifts[i].activeSelf)
            {
                gifts[i].SetActive(false);
            }
        }
        // The first offer whose stored threshold "c"+i is at least the amount is shown. For
        // example, amount 120 with thresholds 50, 150 and 500 activates index 1. If no threshold
        // is big enough, the last offer is shown instead.
        for (int i = 0; i < gifts.Length; i++)
        {
            if (value <= intParse.ParseFast(Saving.getData(Saving.Static.shopValues, "c" + i)))
            {
                gifts[i].SetActive(true);
                return;
            }
        }
        gifts[gifts.Length - 1].SetActive(true);
    }

    public void Hide()
    {
        isActive = false;
        UIManager.HideUI(UIManager.id.menuShopNoGifts);
    }

}
