/*
 * Fills the cup level screen from the saved cup selection and that cup's stat string, and handles
 * the screen's buttons. Show displays the screen, then UpdateCupData parses both strings into the
 * id fields, which the type info and leaderboard buttons reuse, so Show must run before them. It
 * also reports records to leaderboards when the stat string's flags ask for it, and shows the
 * target of the cup's active task.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


 
public class MenuCupLevel : MonoBehaviour {
   // Статические свойства
   public static MenuCupLevel Instance { get; private set; }
 
   // Приватные поля
   [SerializeField] private TextMeshProUGUI cupName;
   [SerializeField] private Image cupImage, cupType;
   [SerializeField] private TextMeshProUGUI text_bestRecord, text_totalRecord;
   [SerializeField] private GameObject task_block;
   [SerializeField] private TextMeshProUGUI text_currentTask;
   [SerializeField] private Image typeInfoImage;
   [SerializeField] private TextMeshProUGUI typeInfoText;
   [SerializeField] private Animator anim_tskDesc;
   /// <summary>
   /// Set by UpdateCupData; CupSelected is the one-based cup number and CupTaskID the active task's
   /// index.
   /// </summary>
   private int CupSelected, CupID, CupTypeID, CupTaskID;
   private int index1, index2;
   private int tempInt;
   private string cupInfo;
   private string cupData;
   private string leaderboardID;
   private string cupNum;

   // Awake is called when the script instance is being loaded.
   void Awake() {
      // Сохраняем ссылку на экземпляр класса
      Instance = this;
   }
 
   // Приватные методы 
   void UpdateCupData() {
      // 'cup' holds one digit of cup id, one digit of game type, then the cup number, e.g. '1203'
      // gives id 1, type 2, number '03' and cup 3.
      cupData = Saving.getData("cup");
      CupID = intParse.ParseFast(cupData.Substring(0, 1));
      cupNum = cupData.Substring(2);
      CupSelected = intParse.ParseFast(cupNum);
      CupTypeID = intParse.ParseFast(cupData.Substring(1, 1));

      // Cup numbers are one-based, so cup 3 reads index 2.
      cupName.text = MenuCups.cupNames[CupSelected - 1].lvlName;
      cupImage.sprite = GameInfo.Instance.GetSprCupScreen(CupSelected - 1);
      cupType.sprite = GameInfo.Instance.GetSprGameType(CupTypeID);

      // The stat string, in the form MenuCups.UnlockNewCup writes, is two report flags, a state
      // digit and the task id, then ',best,total'.
      cupInfo = Saving.getData(Saving.Player.cupStat, cupNum);

      // Searching from index 2 skips the flag characters; for '1120,0,0' index1 is 5 and index2 is
      // 6, giving best '0' and total '0'.
      index1 = cupInfo.IndexOf(',', 2) + 1;
      index2 = cupInfo.IndexOf(',', index1);
      text_bestRecord.text = cupInfo.Substring(index1, index2 - index1);
      index2++;
      text_totalRecord.text = cupInfo.Substring(index2, cupInfo.Length - index2);
      if(text_bestRecord.text == "0") {
         text_bestRecord.text = "-";
      }
      if(text_totalRecord.text == "0") {
         text_totalRecord.text = "-";
      }

      // A flag of '0' reports the record text as displayed; the last argument tells best (0) from
      // total (1).
      if(cupInfo.Substring(0, 1) == "0") {
         ServiceManager.Instance.ReportLeaderbordScores(IDsManager.GetBestScoreID(CupID, CupTypeID), text_bestRecord.text, cupNum, 0);
      }
      if(cupInfo.Substring(1, 1) == "0") {
         ServiceManager.Instance.ReportLeaderbordScores(IDsManager.GetTotalScoreID(CupID, CupTypeID), text_totalRecord.text, cupNum, 1);
      }
      // State 2 means a task is active; the task id runs from index 3 up to the first comma, a
      // length of index1 - 4.
      if(cupInfo.Substring(2, 1) == "2") {
         task_block.SetActive(true);
         CupTaskID = intParse.ParseFast(cupInfo.Substring(3, index1 - 4));
         cupInfo = Saving.getData(Saving.Static.cupsValues, "cpT" + CupTypeID.ToString());
         // The target is a two-digit base plus a step times the task id; for a 'cpT' value of
         // '10,5' and task 2 that is 10 + 5 * 2 = 20.
         tempInt = intParse.ParseFast(cupInfo.Substring(0, 2)) + intParse.ParseFast(cupInfo.Substring(3)) * CupTaskID;
         text_currentTask.text = string.Format(Localization.GetString("cupTsk" + CupTypeID.ToString()), tempInt.ToString());
      } else {
         task_block.SetActive(false);
      }
   }
 
   // Публичные методы 
   public void Show() {
      UIManager.ShowUI(UIManager.id.menuCupsLevel);
      UpdateCupData();
      CameraManager.Instance.activateCutScene("MenuLevel");
   }

   public void Hide() {
      UIManager.HideUI(UIManager.id.menuCupsLevel);
   }

   public void Back() {
      AudioManager.Instance.PlayUI(1);
      Hide();
      Menu.Instance.ShowMenu();
   }

   public void SelectTypeInfo() {
      AudioManager.Instance.PlayUI(AudioManager.UI.Button);
      typeInfoImage.sprite = GameInfo.Instance.GetSprGameType(CupTypeID);
      // Type info text keys are the game type id offset by 4.
      typeInfoText.text = Localization.GetString("infoType" + (CupTypeID + 4).ToString());
      UIManager.ShowUI(UIManager.id.menuTravelLevelInfo);
   }

   public void ShowTaskDesc() {
      AudioManager.Instance.PlayUI(AudioManager.UI.Button);
      anim_tskDesc.Play("show");
   }

   public void Continue() {
      AudioManager.Instance.PlayUI(2);
      Hide();
      MenuPlayer.Instance.Show();
   }

   public void CloseTypeInfo() {
      AudioManager.Instance.PlayUI(1);
      UIManager.HideUI(UIManager.id.menuTravelLevelInfo);
   }

   public void ShowBestScores() {
      ServiceManager.Instance.ShowSpecificLeaderboard(IDsManager.GetBestScoreID(CupID, CupTypeID));
   }

   public void ShowTotalScores() {
      ServiceManager.Instance.ShowSpecificLeaderboard(IDsManager.GetTotalScoreID(CupID, CupTypeID));
   }
}
