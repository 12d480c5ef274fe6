// SKELETON: to be replaced
using UnityEngine;
public class IAPManager : MonoBehaviour
{
    public static IAPManager Instance { get; private set; }
    public void BuyProductID(string productId) { }
    public string GetProductPrice(int priceId) { return ""; }
}
