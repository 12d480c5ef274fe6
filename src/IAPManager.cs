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
    /// Only a paid purchase grants anything. The gems handler saves by itself; the others save
    /// only for the initial offer, so the save follows them here.
    /// </summary>
    private void OnPurchase(string productId, bool paid)
    {
        if (!paid)
        {
            return;
        }
        switch (productId)
        {
            case "gems1":
                MenuShop.Instance.BuyGems_success(0);
                break;
            case "gems2":
                MenuShop.Instance.BuyGems_success(1);
                break;
            case "gems3":
                MenuShop.Instance.BuyGems_success(2);
                break;
            case "gems4":
                MenuShop.Instance.BuyGems_success(3);
                break;
            case "gems5":
                MenuShop.Instance.BuyGems_success(4);
                break;
            case "gems6":
                MenuShop.Instance.BuyGems_success(5);
                break;
            case "lives1":
                MenuShop.Instance.BuyLives_success(0);
                Saving.saveData();
                break;
            case "lives2":
                MenuShop.Instance.BuyLives_success(1);
                Saving.saveData();
                break;
            case "lives3":
                MenuShop.Instance.BuyLives_success(2);
                Saving.saveData();
                break;
            case "2x":
                MenuShop.Instance.Buy2x_success();
                Saving.saveData();
                break;
            case "vip1":
                MenuShop.Instance.BuyVip_success(0);
                Saving.saveData();
                break;
            case "vip2":
                MenuShop.Instance.BuyVip_success(1);
                Saving.saveData();
                break;
            case "vip3":
                MenuShop.Instance.BuyVip_success(2);
                Saving.saveData();
                break;
        }
    }
}
