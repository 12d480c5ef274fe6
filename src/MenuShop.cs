/*
 * Shop screen state and purchase results. Show greys out lives and 2x buttons already bought and
 * picks the single VIP offer to display. The *_success methods apply rewards through Saving
 * (livesBUY, lives, 2x, ads), and each lives or 2x purchase is also appended to the PlayerPrefs
 * "restoreList". The isInitialPurchase flag, set by BuyInitialPurchase, makes BuyVip_success add
 * gems pack 1 and makes the lives and 2x handlers save at once. but_2x.interactable doubles as the
 * 2x-owned flag read by UpdateVipOffers.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuShop : MonoBehaviour {

    public static MenuShop Instance { get; private set; }

    [SerializeField] private GameObject[] vip_offers;
    [SerializeField] private Button[] but_lives;
    [SerializeField] private Button but_2x;

    /// <summary>
    /// Fixed at three entries; Awake fills one per lives button.
    /// </summary>
    private Animator[] anim_butLives = new Animator[3];
    private Animator anim_but2x;

    private int livesBuy;
    private string tempString;

    private bool isInitialPurchase;

    private void Awake() {
        Instance = this;
        for (int i = 0; i < but_lives.Length; i++) { anim_butLives[i] = but_lives[i].GetComponent<Animator>(); }
        anim_but2x = but_2x.GetComponent<Animator>();
    }

    private void Start() {
        // Prices follow child order, so the i-th PriceGems child gets shop price "c" + i.
        PriceGems[] price = GetComponentsInChildren<PriceGems>();
        for (int i = 0; i < price.Length; i++) {
            price[i].UpdatePrice(intParse.ParseFast(Saving.getData(Saving.Static.shopPrices, "c" + i.ToString())));
        }
    }

    public void Show() {
        UIManager.ShowUI(UIManager.id.menuShop);
        UIManager.ShowUI(UIManager.id.menuShopList);
        livesBuy = intParse.ParseFast(Saving.getData(Saving.Player.player, "livesBUY"));
        // Values from 7 up to livesBUY map to buttons from index 0: livesBUY 8 disables buttons 0
        // and 1, and anything below 7 disables none.
        for (int i = 7; i <= livesBuy; i++) {
            but_lives[i - 7].interactable = false;
            anim_butLives[i - 7].SetTrigger("Disabled");
        }
        if (Saving.getData(Saving.Player.info, "2x") == "1") {
            but_2x.interactable = false;
            anim_but2x.SetTrigger("Disabled");
        }
        UpdateVipOffers();
    }

    public void Hide() {
        UIManager.HideUI(UIManager.id.menuShop);
        UIManager.HideUI(UIManager.id.menuShopList);
    }
    
    /// <summary>
    /// Exactly one of four VIP offers is shown. It depends on whether livesBUY has reached the VIP
    /// lives cap, shop value "l2", and whether 2x is still buyable.
    /// </summary>
    private void UpdateVipOffers() {
        // livesBUY is reread because it may have changed since Show. but_2x.interactable must
        // already reflect the 2x state, which is why Buy2x_success sets it before calling.
        livesBuy = intParse.ParseFast(Saving.getData(Saving.Player.player, "livesBUY"));
        int livesVip = intParse.ParseFast(Saving.getData(Saving.Static.shopValues, "l2"));
        vip_offers[0].SetActive(false);
        vip_offers[1].SetActive(false);
        vip_offers[2].SetActive(false);
        vip_offers[3].SetActive(false);
        if (livesBuy != livesVip && but_2x.interactable) { // off1 livesBUY != l2 && 2x is available
            vip_offers[0].SetActive(true);
        } else if (livesBuy != livesVip && !but_2x.interactable) { // off2 livesBUY != l2 && 2x bought
            vip_offers[1].SetActive(true);
        } else if (livesBuy == livesVip && but_2x.interactable) { // off3 livesBUY == l2 && 2x is available
            vip_offers[2].SetActive(true);
        } else {
            vip_offers[3].SetActive(true);
        }
    }

    public void BuyInitialPurchase() {
        isInitialPurchase = true;
    }

    private void RemoveAds() {
        // Writes only when the flag is not already "1".
        if (Saving.getData(Saving.Player.info, "ads") != "1") {
            Saving.setData(Saving.Player.info, "ads", "1");
        }
    }

    public void BuyGemsMax() {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        UIManager.ShowUI(UIManager.id.menuShopExpensive);
        ServiceManager.Instance.FirebaseLogEvent("GemsMaxOpen");
    }

    public void BuyGemsMaxHide() {
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuShopExpensive);
    }

    public void BuyGemsMaxConfirm() {
        AudioManager.Instance.PlayUI(2);
        UIManager.HideUI(UIManager.id.menuShopExpensive);
        IAPManager.Instance.BuyProductID("gems6");
        ServiceManager.Instance.FirebaseLogEvent("GemsMaxYes");
    }

    /// <summary>
    /// vipID 0 grants 2x plus lives pack 2, 1 grants the lives only and 2 grants 2x only; any other
    /// id grants nothing from the switch. Afterwards offer 3 is forced visible, overriding what
    /// UpdateVipOffers chose inside the handlers.
    /// </summary>
    public void BuyVip_success(int vipID) {
        switch (vipID) {
            case 0:
                Buy2x_success();
                BuyLives_success(2);
                break;
            case 1:
                BuyLives_success(2);
                break;
            case 2:
                Buy2x_success();
                break;
        }
        
        // The flag is still set while the handlers above run, so they save data; it is cleared
        // only after the extra gems pack 1.
        if (isInitialPurchase) {
            BuyGems_success(1);
            isInitialPurchase = false;
        }

        vip_offers[0].SetActive(false);
        vip_offers[1].SetActive(false);
        vip_offers[2].SetActive(false);
        vip_offers[3].SetActive(true);
    }

    public void BuyLives_success(int livesID) {

        // Only ever raises livesBUY: a shop value of 10 over a saved 8 sets both livesBUY and
        // lives to 10, while a smaller pack leaves them unchanged.
        if (intParse.ParseFast(Saving.getData(Saving.Static.shopValues, "l" + livesID.ToString())) > intParse.ParseFast(Saving.getData(Saving.Player.player, "livesBUY"))) {
            Saving.setData(Saving.Player.player, "livesBUY", Saving.getData(Saving.Static.shopValues, "l" + livesID.ToString()));
            Saving.setData(Saving.Player.player, "lives", Saving.getData(Saving.Static.shopValues, "l" + livesID.ToString()));
            LivesManager.UpdateLives();
            LivesManager.UpdateLivesBUY();
        }

        RemoveAds();

        // Disables the bought button and every lower one, down to index 0.
        int i = livesID;
        do {
            but_lives[i].interactable = false;
            anim_butLives[i].SetTrigger("Disabled");
            i--;
        } while (i >= 0);

        UpdateVipOffers();

        // bought list

        tempString = PlayerPrefs.GetString("restoreList");

        if (string.IsNullOrEmpty(tempString)) {
            // Recorded names are 1-based, so livesID 2 becomes "lives3" and the list can read
            // "2x,lives3".
            tempString = "lives" + (livesID + 1).ToString();
        } else {
            tempString += ",lives" + (livesID + 1).ToString();
        }

        PlayerPrefs.SetString("restoreList", tempString);

        if (isInitialPurchase) {
            Saving.saveData();
        }
    }

    public void Buy2x_success () {

        Saving.setData(Saving.Player.info, "2x", "1");
        RemoveAds();
        but_2x.interactable = false;
        UpdateVipOffers();

        // bought list

        tempString = PlayerPrefs.GetString("restoreList");

        if (string.IsNullOrEmpty(tempString)) {
            tempString = "2x";
        } else {
            tempString += ",2x";
        }

        PlayerPrefs.SetString("restoreList", tempString);

        if (isInitialPurchase) {
            Saving.saveData();
        }
    }

    public void BuyGems_success (int gemsID) {
        RemoveAds();
        // The gem amount is shop value "g" + id, and the data is saved immediately.
        CoinsManager.AddGems(intParse.ParseFast(Saving.getData(Saving.Static.shopValues, "g" + gemsID.ToString())));
        Saving.saveData();
    }

    public void BuyGifts_success (int giftsID) {
        // No balance check here; MenuShopGifts.Buy verifies gems before calling. Key "c" + id
        // gives both the gem price and the gift amount.
        CoinsManager.DeductGems(intParse.ParseFast(Saving.getData(Saving.Static.shopPrices, "c" + giftsID.ToString())));
        CoinsManager.AddGifts(intParse.ParseFast(Saving.getData(Saving.Static.shopValues, "c" + giftsID.ToString())));
        Saving.saveData();
    }

}
