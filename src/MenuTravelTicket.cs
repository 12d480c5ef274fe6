/*
 * Confirms the purchase of a level ticket. Show fills the panel with the level name, screen image
 * and price. BuyTicket re-reads the chosen level from saved data, charges gifts for every level
 * except the first, and writes "1" into that level's status digit. It then asks MenuTravel to
 * redraw the entry and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuTravelTicket : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI levelName;
    [SerializeField] private Image levelImage;
    [SerializeField] private PriceGifts levelPrice;
    private int tempPrice, finalPrice;
    private int levelID;
    private string tempString;

    public static MenuTravelTicket Instance
    {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;
    }

    public void Show(int lvlNo, int lvlID, int lvlPrice)
    {
        levelName.text = MenuTravel.lvlNames[lvlID].lvlName;
        levelImage.sprite = GameInfo.Instance.GetSprLvlScreen(lvlNo);
        levelPrice.UpdatePrice(lvlPrice);
        UIManager.ShowUI(UIManager.id.menuTravelTicket);
    }

    public void Hide()
    {
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuTravelTicket);
    }

    public void BuyTicket()
    {
        // Characters 2–3 of "lvl" hold the one-based list position set by MenuTravel.SelectLevel.
        levelID = intParse.ParseFast(Saving.getData("lvl").Substring(2, 2));

        if (levelID != 1)
        {
            tempPrice = intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "lvlCost"));

            // Passing position - 1 matches the zero-based index MenuTravel uses, so the amount
            // charged equals the price that was shown.
            SetLvlPrice(levelID - 1);

            if (CoinsManager.VerifyGifts(finalPrice))
            {
                CoinsManager.DeductGifts(finalPrice);
            }
            else
            {
                // Without enough gifts, nothing is charged, nothing is unlocked, and the panel
                // stays open.
                return;
            }
        }
        else
        {
            MenuTravel.Instance.DeactivateLvlHighlight();
        }

        levelID--;

        tempString = Saving.getData(Saving.Player.lvlStat, "data");
        tempString = tempString.Remove(levelID, 1).Insert(levelID, "1");
        Saving.setData(Saving.Player.lvlStat, "data", tempString);

        MenuTravel.Instance.UpdateLvl(levelID, true);

        Hide();
    }

    private void SetLvlPrice(int level)
    {
        finalPrice = tempPrice;
        for (int a = 1; a <= level; a++)
        {
            finalPrice += tempPrice * (a + 1);
        }
    }

}
