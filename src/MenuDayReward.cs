/*
 * Offers a daily login reward once per calendar day and grants it when claimed. PrepareData reads
 * network time, compares its date with the saved last claim date to continue or reset the streak,
 * saves both, and sets each day slot's animation. Show opens the screen only when PrepareData
 * returns true. GetReward then grants gifts, gems or a chest by streak day.
 */
using UnityEngine;
using TMPro;
using System;


 
public class MenuDayReward : MonoBehaviour {
   // Статические свойства
   public static MenuDayReward Instance { get; private set; }
   public static bool isDayRewardDisplayed;

   // Приватные поля
   [SerializeField] private Animator[] anims;
   [SerializeField] private TextMeshProUGUI[] textDays;
   private int rewardDay;
   private DateTime curDateTime, dayLastDateTime;
   private string tempString;

   void Awake() {
      Instance = this;
   }
   
   private bool PrepareData() {
      curDateTime = TimeManager.GetNetworkTime();
      // Zero ticks means network time was unavailable, and no reward is offered.
      if(curDateTime.Ticks != 0) {
         // Последняя дата сброса
         tempString = Saving.getData(Saving.Player.dayReward, "dayLast");
         if(tempString != "0") {
            // 'dayLast' holds DateTime.ToBinary output; '0' means no claim yet.
            dayLastDateTime = DateTime.FromBinary(long.Parse(tempString));
            if(dayLastDateTime.Date == curDateTime.Date) {
               return false;
            } else if(dayLastDateTime.Date.AddDays(1) == curDateTime.Date) {
               rewardDay = intParse.ParseFast(Saving.getData(Saving.Player.dayReward, "rewardDay"));
               rewardDay++;
            } else {
               rewardDay = 0;
            }
         } else {
            rewardDay = 0;
         }

         // Saved when the screen is prepared, so the same day returns false again even before
         // GetReward runs.
         Saving.setData(Saving.Player.dayReward, "rewardDay", rewardDay.ToString());
         Saving.setData(Saving.Player.dayReward, "dayLast", curDateTime.ToBinary().ToString());

          for(int a = 0; a < anims.Length; a++) {
            if(a != 6) {
               textDays[a].text = Localization.GetString("Day") + " " + (a + 1).ToString();
            } else {
               textDays[a].text = Localization.GetString("Day") + " " + (a + 1).ToString() + "+";
            }
            // The last slot, 'Day 7+', stays current for every streak of 6 or more; e.g. rewardDay
            // 9 marks slots 0 to 5 previous and slot 6 current.
            if((a == 6 && rewardDay >= 6) || a == rewardDay) {
               anims[a].Play("current");
            } else if(a < rewardDay) {
               anims[a].Play("previous");
            } else {
               anims[a].Play("next");
            }
         }
         return true;
      }
      return false;
   }

   public void Show() {
      if(PrepareData()) {
         isDayRewardDisplayed = true;
         UIManager.ShowUI(UIManager.id.menuDayReward);
      }
   }

   void Hide() {
      UIManager.HideUI(UIManager.id.menuDayReward);
   }

   public void GetReward() {
      AudioManager.Instance.PlayUI(2);
      Hide();
      // Streaks past the seventh day are all rewarded as case 7.
      if(rewardDay > 7) {
         rewardDay = 7;
      }

      switch(rewardDay) {
         case 0: // 1 день
            CoinsManager.AddGifts(intParse.ParseFast(Saving.getData(Saving.Static.dayReward, "d1")));
            ServiceManager.Instance.FirebaseLogEvent("Day1reward");
            break;
         case 1: // 2 день
            CoinsManager.AddGifts(intParse.ParseFast(Saving.getData(Saving.Static.dayReward, "d2")));
            ServiceManager.Instance.FirebaseLogEvent("Day2reward");
            break;
         case 2: // 3 день
            CoinsManager.AddGifts(intParse.ParseFast(Saving.getData(Saving.Static.dayReward, "d3")));
            ServiceManager.Instance.FirebaseLogEvent("Day3reward");
            break;
         case 3: // Сундук уровня 7
            Menu.Instance.HideMenu();
            MenuChestOpen.Instance.Show(ChestsManager.GetChest(7));
            ServiceManager.Instance.FirebaseLogEvent("Day4reward");
            break;
         case 4: // 5 день
            CoinsManager.AddGems(intParse.ParseFast(Saving.getData(Saving.Static.dayReward, "d5")));
            ServiceManager.Instance.FirebaseLogEvent("Day5reward");
            break;
         case 5: // 6 день
            CoinsManager.AddGems(intParse.ParseFast(Saving.getData(Saving.Static.dayReward, "d6")));
            ServiceManager.Instance.FirebaseLogEvent("Day6reward");
            break;
         case 6: // Сундук уровня 4
            Menu.Instance.HideMenu();
            MenuChestOpen.Instance.Show(ChestsManager.GetChest(4));
            ServiceManager.Instance.FirebaseLogEvent("Day7reward");
            break;
         case 7: // 7+
            Menu.Instance.HideMenu();
            MenuChestOpen.Instance.Show(ChestsManager.GetChest(4));
            ServiceManager.Instance.FirebaseLogEvent("Day7plusreward");
            break;
      }
   }
}
