using Services;
using UnityEngine;

/// <summary>
/// Real-money purchases over the store: a paid purchase is handed to the matching MenuShop
/// handler, and the store's prices fill every PriceReal label once the store is ready.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static IAPManager Instance { get; private set; }

    /// <summary>
    /// PriceReal.priceID indexes this list, so its order is shared with the shop labels.
    /// </summary>
    private readonly string[] products =
    {
        "gems1", "gems2", "gems3", "gems4", "gems5", "gems6",
        "lives1", "lives2", "lives3",
        "2x",
        "vip1", "vip2", "vip3",
    };

    private bool isReady;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Starts after every Awake, so each PriceReal has found its label by the time prices arrive.
    /// </summary>
    private void Start()
    {
        Store.Initialize(OnStoreReady);
    }

    private void OnStoreReady()
    {
        isReady = true;
        Object[] prices = FindObjectsOfType(typeof(PriceReal));
        for (int i = 0; i < prices.Length; i++)
        {
            ((PriceReal)prices[i]).UpdatePrice();
        }
    }

    public void BuyProductID(string productId)
    {
        if (isReady)
        {
            Store.Purchase(productId, OnPurchase);
        }
    }

    /// <summary>
    /// The store's localized price of the product at priceID, "" until the store is ready.
    /// </summary>
    public string GetProductPrice(int priceID)
    {
        if (!isReady)
        {
            return "";
        }
        return Store.GetPrice(products[priceID]);
    }

    /// <summary>
    /// Only a paid purchase grants anything. The product's place in the list picks the MenuShop
    /// handler and its argument. The gems handler saves by itself; the others save only for the
    /// initial offer, so the save follows them here.
    /// </summary>
    private void OnPurchase(string productId, bool paid)
    {
        int id = System.Array.IndexOf(products, productId);
        if (!paid || id < 0)
        {
            return;
        }
        if (id < 6)
        {
            MenuShop.Instance.BuyGems_success(id);
            return;
        }
        if (id < 9)
        {
            MenuShop.Instance.BuyLives_success(id - 6);
        }
        else if (id == 9)
        {
            MenuShop.Instance.Buy2x_success();
        }
        else
        {
            MenuShop.Instance.BuyVip_success(id - 10);
        }
        Saving.saveData();
    }
}
