/*
 * Confirmation dialog for buying a gifts pack with gems; Show keeps the pack id for Buy and fills
 * the text and gem price from shop key "c" + id.
 */
using UnityEngine;
using TMPro;

public class MenuShopGifts : MonoBehaviour {

    public static MenuShopGifts Instance { get; private set; }

    [SerializeField] private TextMeshProUGUI text_body;
    [SerializeField] private PriceGems price_gems;
    private int gift_id;

    private void Awake() {
        Instance = this;
    }

    public void Show(int giftsID) {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        UIManager.ShowUI(UIManager.id.menuShopGifts);
        gift_id = giftsID;
        // The trailing tag draws TextMeshPro sprite 0 right after the amount.
        text_body.text = Localization.GetString("Buy") + " " + NumberFormat.UpdateNumber(intParse.ParseFast(Saving.getData(Saving.Static.shopValues, "c" + giftsID.ToString()))) + "<sprite=0>";
        price_gems.UpdatePrice(intParse.ParseFast(Saving.getData(Saving.Static.shopPrices, "c" + giftsID.ToString())));
    }

    public void Buy() {
        AudioManager.Instance.PlayUI(2);
        // The purchase goes ahead only if the gem check passes; then this dialog and, if open, the
        // no-gifts dialog close.
        if (CoinsManager.VerifyGems(intParse.ParseFast(Saving.getData(Saving.Static.shopPrices, "c" + gift_id.ToString())))) {
            MenuShop.Instance.BuyGifts_success(gift_id);
            Hide();
            if (MenuShopNoGifts.isActive) { MenuShopNoGifts.Instance.Hide(); }
        }
    }

    public void Hide() {
        UIManager.HideUI(UIManager.id.menuShopGifts);
    }

}
