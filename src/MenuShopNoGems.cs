/*
 * Tells the player how many gems are missing and shows one gem pack that would cover the
 * shortfall.
 */
using UnityEngine;
using TMPro;

public class MenuShopNoGems : MonoBehaviour {

    public static MenuShopNoGems Instance { get; private set; }

    [SerializeField] private GameObject[] gems;
    [SerializeField] private TextMeshProUGUI text_missing;

    private void Awake() {
        Instance = this;
    }

    public void Show(int value) {
       
        UIManager.ShowUI(UIManager.id.menuShopNoGems);

        text_missing.text = string.Format(Localization.GetString("GemsMis"), NumberFormat.UpdateNumber(value));

        // All packs are hidden first so only one stays active.
        for (int i = 0; i < gems.Length; i++) { 
            if (gems[i].activeSelf) { gems[i].SetActive(false); }
        }

        for (int i = 0; i < gems.Length; i++) {
            // Shows the first pack in array order whose amount covers the shortfall: amounts 100
            // and 500 with 300 missing show gems[1]. If none covers it, the last pack is shown.
            if (value <= intParse.ParseFast(Saving.getData(Saving.Static.shopValues, "g" + i.ToString()))) {
                gems[i].SetActive(true);
                return;
            }
        }

        gems[gems.Length - 1].SetActive(true);

    }

    public void Hide() {
        UIManager.HideUI(UIManager.id.menuShopNoGems);
    }

}
