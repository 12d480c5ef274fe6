/*
 * Shows one help panel at a time and keeps the help step in static state, saved under 'intro'.
 * Setting HelpID saves the step and hides the help.
 */
using UnityEngine;
 
public class MenuHelp : MonoBehaviour {
   // Статические свойства
   public static MenuHelp Instance { get; private set; }
 
   // Приватные поля
   static Animator[] anims;
   static int helpID;
   static bool isActive;

   // Awake is called when the script instance is being loaded.
   void Awake() {
      // Сохраняем ссылку на экземпляр класса
      Instance = this;

      anims = GetComponentsInChildren<Animator>();
   }
 
   public static int HelpID {
      get { return helpID; }
      set { 
         helpID = value; 
         Saving.setData(Saving.Player.info, "intro", helpID.ToString()); 
         Hide();
      }
   }

   public static void UpdateHelpID() {
      helpID = intParse.ParseFast(Saving.getData(Saving.Player.info, "intro"));
   }

   public static void ShowLifeHelp() {
      Show(1);
   }

   public static void ShowDiffHelp() {
      // Each entry point shows its panel only at its matching help step.
      if(helpID == 2) {
         Show(1);
      }
   }

   public static void ShowDetHelp() {
      if(helpID == 3) {
         Show(2);
         MenuPlayer.Instance.DisableStartButton();
         MenuPlayer.Instance.DisableSkinButton();
      }
   }

   static void Show(int id) {
      UIManager.ShowUI(UIManager.id.menuHelp);
      // The loop starts at 1, so the first Animator found is never played; the chosen one plays
      // 'Go' from the start and the rest play 'Hide'.
      for(int a = 1; a < anims.Length; a++) {
         if(a == id) {
            anims[a].Play("Go", -1, 0);
         } else {
            anims[a].Play("Hide", -1, 0);
         }
      }
      isActive = true;
   }

   public static void Hide() {
      // isActive keeps repeated calls from calling HideUI again.
      if(isActive) {
         isActive = false;
         UIManager.HideUI(UIManager.id.menuHelp);
      }
   }
}
