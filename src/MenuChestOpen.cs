/*
 * Opens a chest on screen: it removes the chest from storage, rolls each reward from the saved
 * reward table for the chest's type, then reveals the rewards one at a time while granting them.
 * Show drives the flow. PrepareBonuses fills items, the details split and the labels, then
 * ShowBonuses hides every slot and starts a chain of reveal steps: ShowGifts, ShowGems,
 * ShowDetails1 to 3, ShowSkin and ShowGiftsBonus. Each step passes to the next after showInterval
 * when it showed a slot, and at once when it skipped. The chain ends in ShowFinish, which
 * re-enables the done button that Show disabled. The steps share state through the instance's temp
 * and details fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuChestOpen : MonoBehaviour {
   public static MenuChestOpen Instance { get; private set; }
   /// <summary>
   /// Rolled amounts per reward row: 0 gifts, 1 gems, 2 total details to split, and 3, where any
   /// positive value means a skin is granted.
   /// </summary>
   private int[] items = new int[4];
   [SerializeField] private Animator anim_chest;
   /// <summary>
   /// Slot animators by index: 0 gifts, 1 gems, 2 to 4 the three detail shares, 5 skin, 6 the bonus
   /// offer, 7 the bonus result; text_items uses the same indices.
   /// </summary>
   [SerializeField] private Animator[] anim_items;
   [SerializeField] private Button but_done;
   /// <summary>
   /// Icons set during the reveal: 0 to 2 for the detail abilities, 3 for the skin.
   /// </summary>
   [SerializeField] private Image[] img_items;
   /// <summary>
   /// Shares of items[2] split across up to three abilities; a zero share ends the detail reveals
   /// and moves on to the skin.
   /// </summary>
   private int details1, details2, details3;
   /// <summary>
   /// Ability ids already given out, so later shares pick different ones.
   /// </summary>
   private int details1ID, details2ID;
   private ChestsManager.chestType chestType;
   private ChestReward.skinData tempSkin;
   /// <summary>
   /// Eight labels, one per slot animator; Awake fills as many as anim_items has.
   /// </summary>
   private TextMeshProUGUI[] text_items = new TextMeshProUGUI[8];

   private const float showInterval = 0.25f;
   private string tempData;
   private string[] tempValues;
   /// <summary>
   /// chestID stays set after Show so Done can pick where to return.
   /// </summary>
   private int tempInt, tempInt2, chestID;

   void Awake() {
      Instance = this;

      // Get Text Components
      for(int a = 0; a < anim_items.Length; a++) {
         text_items[a] = anim_items[a].GetComponentInChildren<TextMeshProUGUI>();
      }
   }

   public void Show(ChestsManager.ChestData chest) {
      UIManager.ShowUI(UIManager.id.menuChestOpen);
      but_done.interactable = false;
      chestID = chest.id;
      // The chest is removed before anything is granted; ids below 3 also refresh the travel chest
      // slot and the travel icon.
      ChestsManager.RemoveChest(chestID);
      if(chestID < 3) {
         MenuTravelChests.Instance.UpdateChest(chestID);
         IconInfo.Instance.UpdateTravel();
      }

      chestType = chest.type;

      anim_chest.Play("show");
      // Plays the state named after the chest type's enum name, so animator states must match
      // those names.
      anim_chest.Play(chestType.ToString());

      // PrepareBonuses must run first, since every reveal step reads items and the details fields
      // it sets.
      PrepareBonuses();

      ShowBonuses();
   }

   void PrepareBonuses() {
      // The table for a chest type is rows split by '+', each 'min,spread,chance', and row order
      // matches the items indices.
      tempData = Saving.getData(Saving.Static.chestsReward, chestType.ToString());
      tempValues = tempData.Split('+');

      for(int a = 0; a < tempValues.Length; a++) {
         // For row '5,10,30' the last comma gives the chance 30, the first comma gives the minimum
         // 5, and the part between them gives the spread 10.
         tempInt2 = tempValues[a].LastIndexOf(",", System.StringComparison.Ordinal);
         tempData = tempValues[a].Substring(tempInt2 + 1);
         tempInt = intParse.ParseFast(tempData);
         // A chance of 100 passes outright; otherwise the roll from 0 to 99 must not exceed the
         // chance.
         if(tempInt == 100 || Random.Range(0, 100) <= tempInt) {
            tempInt = tempValues[a].IndexOf(",", System.StringComparison.Ordinal);
            tempData = tempValues[a].Substring(0, tempInt);
            items[a] = intParse.ParseFast(tempData);
            tempData = tempValues[a].Substring(tempInt + 1, tempInt2 - (tempInt + 1));
            // The int Random.Range excludes its upper bound, so a spread of 10 adds 0 to 10,
            // giving 5 to 15 in the example.
            items[a] += Random.Range(0, intParse.ParseFast(tempData) + 1);
            text_items[a].text = "+" + items[a].ToString();
         } else {
            items[a] = 0;
            // The gifts slot is shown even when its roll fails, so its label shows the zero.
            text_items[a].text = "+0";
         }
      }

      details1 = 0;
      details2 = 0;
      details3 = 0;

      // Details are split only if an ability can receive them; with none available the details
      // fields stay zero and the reveal goes from gems straight to the skin.
      if(ChestReward.AvailableDetailsCount > 0) {
         // A split needs at least 15 details and nonzero stars; otherwise every detail goes to one
         // ability.
         if(items[2] >= 15 && CoinsManager.stars != 0) {
            // tempInt is the exclusive upper bound of the share count: 1 available ability allows
            // only case 1, 2 allow cases 1 and 2, and 3 or more allow all three.
            if(ChestReward.AvailableDetailsCount < 3) {
               tempInt = ChestReward.AvailableDetailsCount + 1;
            } else {
               tempInt = 4;
            }
            switch(Random.Range(1, tempInt)) {
               case 1:
                  details1 = items[2];
                  text_items[2].text = "+" + details1.ToString();
               break;

               case 2:
                  // With 15 or more details the range 3 to items[2] - 10 is never empty; for 20
                  // the first share is 3 to 9 and the second takes the rest.
                  tempInt = Random.Range(3, items[2] - 10);
                  details1 = tempInt;
                  details2 = items[2] - tempInt;
                  text_items[2].text = "+" + details1.ToString();
                  text_items[3].text = "+" + details2.ToString();
               break;

               case 3:
                  // For 20 details the first share is 3 to 9; with 5, the remaining 15 splits into
                  // 7 and 8, the odd unit going to details3.
                  tempInt = Random.Range(3, items[2] / 2);
                  details1 = tempInt;
                  details2 = (items[2] - details1) / 2;
                  details3 = items[2] - details1 - details2;
                  text_items[2].text = "+" + details1.ToString();
                  text_items[3].text = "+" + details2.ToString();
                  text_items[4].text = "+" + details3.ToString();
               break;
            }
         } else {
            details1 = items[2];
            text_items[2].text = "+" + details1.ToString();
         }
      }
   }

   void ShowBonuses() {
      // Every slot is reset to its hidden state at time 0 before the chain starts revealing slots.
      for(int a = 0; a < anim_items.Length; a++) {
         anim_items[a].Play("hide", -1, 0);
      }

      ShowGifts();
   }

   void ShowGifts() {
      // Gifts are granted and shown even when zero, while later steps skip their slot when empty.
      CoinsManager.AddGifts(items[0]);
      anim_items[0].Play("show", -1, 0);
      // Invoke calls the next step by method name, so renaming a step method breaks the chain.
      Invoke("ShowGems", showInterval);
   }

   void ShowGems() {
      if(items[1] > 0) {
         CoinsManager.AddGems(items[1]);
         anim_items[1].Play("show", -1, 0);
         Invoke("ShowDetails1", showInterval);
      } else {
         ShowDetails1();
      }
   }

   void ShowDetails1() {
      if(details1 > 0) {
         AudioManager.Instance.PlayBuySound(0);
         // With zero stars the details go to ability 0; otherwise ability 5 is chosen while it has
         // no details equipped or saved, else ChestReward picks one.
         if(CoinsManager.stars != 0) {
            if(MenuPlayerEquip.equip_items[5].details == 0 && Saving.getData(Saving.Player.equipDetails, "eq5") == "0") {
               tempInt = 5;
            } else {
               tempInt = ChestReward.GetAvailableDetailsID();
            }
         } else {
            tempInt = 0;
         }
         details1ID = tempInt;
         img_items[0].sprite = PlayerAbil.Instance.spr_abil[tempInt];

         // Adds the share to the saved count under 'eq' plus the id, e.g. 'eq5' holding 12 plus a
         // share of 8 becomes 20.
         Saving.setData(Saving.Player.equipDetails, "eq" + tempInt.ToString(), (intParse.ParseFast(Saving.getData(Saving.Player.equipDetails, "eq" + tempInt.ToString())) + details1).ToString());
         anim_items[2].Play("show", -1, 0);
         Invoke("ShowDetails2", showInterval);
      } else {
         ShowSkin();
      }
   }

   void ShowDetails2() {
      if(details2 > 0) {
         AudioManager.Instance.PlayBuySound(0);
         tempInt = ChestReward.GetAvailableDetailsID();
         // Redraws until the id differs from the one given to the first share.
         while(tempInt == details1ID) {
            tempInt = ChestReward.GetAvailableDetailsID();
         }
         details2ID = tempInt;
         img_items[1].sprite = PlayerAbil.Instance.spr_abil[tempInt];

         Saving.setData(Saving.Player.equipDetails, "eq" + tempInt.ToString(), (intParse.ParseFast(Saving.getData(Saving.Player.equipDetails, "eq" + tempInt.ToString())) + details2).ToString());
         anim_items[3].Play("show", -1, 0);
         Invoke("ShowDetails3", showInterval);
      } else {
         ShowSkin();
      }
   }

   void ShowDetails3() {
      if(details3 > 0) {
         AudioManager.Instance.PlayBuySound(0);
         tempInt = ChestReward.GetAvailableDetailsID();
         // The third share must differ from both earlier ids.
         while(tempInt == details1ID || tempInt == details2ID) {
            tempInt = ChestReward.GetAvailableDetailsID();
         }
         img_items[2].sprite = PlayerAbil.Instance.spr_abil[tempInt];

         Saving.setData(Saving.Player.equipDetails, "eq" + tempInt.ToString(), (intParse.ParseFast(Saving.getData(Saving.Player.equipDetails, "eq" + tempInt.ToString())) + details3).ToString());
         anim_items[4].Play("show", -1, 0);
         Invoke("ShowSkin", showInterval);
      } else {
         ShowSkin();
      }
   }

   void ShowSkin() {
      // items[3] only signals that a skin is granted; which skin comes from ChestReward.
      if(items[3] > 0) {
         tempSkin = ChestReward.GetAvailableSkinID();
         
         if(tempSkin.type == 0) {    // Sled
            AudioManager.Instance.PlayBuySound(7);
            tempData = Saving.getData(Saving.Player.sledgeStat, NumberFormat.GetDouble(tempSkin.id1));
            // The saved stat for group id1 has one character per skin; the character at position
            // id2 is replaced with '1'.
            tempData = tempData.Remove(tempSkin.id2, 1).Insert(tempSkin.id2, "1");
            Saving.setData(Saving.Player.sledgeStat, NumberFormat.GetDouble(tempSkin.id1), tempData);
            img_items[3].sprite = PlayerSkin.Instance.playerSprite.sledge[tempSkin.id1].spr[tempSkin.id2];
            // Adds one to the saved count of new sleds; the animal branch does the same for
            // 'newAnml'.
            Saving.setData(Saving.Player.info, "newSled", (intParse.ParseFast(Saving.getData(Saving.Player.info, "newSled")) + 1).ToString());
         } else if (tempSkin.type == 1) {    // Animal
            AudioManager.Instance.PlayBuySound(7);
            tempData = Saving.getData(Saving.Player.animStat, NumberFormat.GetDouble(tempSkin.id1));
            tempData = tempData.Remove(tempSkin.id2, 1).Insert(tempSkin.id2, "1");
            Saving.setData(Saving.Player.animStat, NumberFormat.GetDouble(tempSkin.id1), tempData);
            img_items[3].sprite = PlayerSkin.Instance.playerSprite.animal[tempSkin.id1].spr[tempSkin.id2];
            Saving.setData(Saving.Player.info, "newAnml", (intParse.ParseFast(Saving.getData(Saving.Player.info, "newAnml")) + 1).ToString());
         } else {
            // Any other skin type grants nothing here and moves on without the icon update or a
            // delay.
            ShowGiftsBonus();
            return;
         }

         IconInfo.Instance.UpdateSkins();
         anim_items[5].Play("show", -1, 0);
         Invoke("ShowGiftsBonus", showInterval);
      } else {
         ShowGiftsBonus();
      }
   }

   void ShowGiftsBonus() {
      AudioManager.Instance.PlayBuySound(0);
      // The bonus offer slot appears on 70 of 100 rolls; otherwise the chain finishes at once.
      if(Random.Range(0, 100) < 70)
      {
         anim_items[6].Play("show", -1, 0);
         Invoke("ShowFinish", showInterval);
      } else {
         ShowFinish();
      }
   }

   public void ShowGiftBonusButton() {
      // Only requests rewarded ad 2; the gifts themselves are granted in ShowGiftBonus_success.
      AdsManager.Instance.ShowRewardedAD(2);
   }
   public void ShowGiftBonus_success() {
      // The saved 'bonus' value is 'min,max'; since the int Random.Range excludes max, '10,20'
      // yields 10 to 19.
      tempData = Saving.getData(Saving.Static.chestsReward, "bonus");
      tempInt = intParse.ParseFast(tempData.Substring(0, tempData.IndexOf(",", System.StringComparison.Ordinal)));
      tempInt2 = intParse.ParseFast(tempData.Substring(tempData.IndexOf(",", System.StringComparison.Ordinal) + 1));

      tempInt = Random.Range(tempInt, tempInt2);
      CoinsManager.AddGifts(tempInt);
      text_items[7].text = "+" + tempInt.ToString();

      // Swaps the offer slot for the result slot that shows the granted amount.
      anim_items[6].Play("hide", -1, 0);
      anim_items[7].Play("show", -1, 0);
   }

   void ShowFinish() {
      but_done.interactable = true;
   }

   public void Hide() {
      UIManager.HideUI(UIManager.id.menuChestOpen);
   }

   public void Done() {
      Hide();
      AudioManager.Instance.PlayUI(2);
      // Chest id 6 returns to the game results screen; every other chest goes back to the main
      // menu.
      if(chestID == 6) {
         GameResults.Instance.ShowUI();
      } else {
         Menu.Instance.ShowMenu();
      }
   }
}
