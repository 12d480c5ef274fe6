/*
 * Runs the cup list: it keeps each cup's unlock state in static arrays, refreshes cup buttons from
 * saved stat strings, opens a selected cup, and runs a timer that gives unlocked cups an active
 * task. A cup's state is the third character of its stat string: 0 locked, 1 unlocked without a
 * task, 2 with a task. CheckTimer and UnlockNewTask call each other: CheckTimer times the first
 * cup in state 1 from the saved start, UnlockNewTask moves that cup to state 2 and advances the
 * start, then CheckTimer looks for the next one. The list's scroll position is saved on hide and
 * restored a frame after it is shown.
 */
using UnityEngine;
using UnityEngine.UI;


 
public class MenuCups : MonoBehaviour {
   // Статические свойства
   public static MenuCups Instance { get; private set; }

   // Приватные поля
   [SerializeField] private Animator[] anim_cups;
   /// <summary>
   /// Nine cups; Awake fills these from anim_cups in the same order, so each index is the cup
   /// number minus one.
   /// </summary>
   public static CupTasksStat[] tasks_stat = new CupTasksStat[9];
   public static CupTasksIcon[] tasks_icon = new CupTasksIcon[9];
   public static LvlName[] cupNames = new LvlName[9];
   /// <summary>
   /// Per-cup state digit, refreshed by UpdateCup and SelectCup and read by the timer methods.
   /// </summary>
   public static int[] cupUnlock = new int[9];
   static int[] cupTasks = new int[9];
   static bool[] isCupLocked = new bool[9];
   private int cupTasksTotal;
   private int tempInt;
   private ulong tempUlong, tempUlong2, tempOnlineTime;
   private string cupInfo;
   private Timer taskTimer;
   private LangText lang_taskTimer;
   private LvlSprite[] lvlSprites = new LvlSprite[50];
   [SerializeField] private ScrollRect scroll;
   /// <summary>
   /// The first Show restores the saved scroll position; Start also does so when a position was
   /// saved.
   /// </summary>
   bool isFirstShow = true;

   void Awake() {
      // Сохраняем ссылку на экземпляр класса
      Instance = this;
 
      // Компоненты
      for(int a = 0; a < anim_cups.Length; a++) {
         tasks_stat[a] = anim_cups[a].GetComponentInChildren<CupTasksStat>();
         tasks_icon[a] = anim_cups[a].GetComponentInChildren<CupTasksIcon>();
         lvlSprites[a] = anim_cups[a].GetComponentInChildren<LvlSprite>();
         cupNames[a] = anim_cups[a].GetComponentInChildren<LvlName>();
      }

      taskTimer = GetComponentInChildren<Timer>();
      lang_taskTimer = taskTimer.GetComponent<LangText>();
   }
   // Start is called before the first frame update
   void Start() {
      if(PlayerPrefs.HasKey("scrollCup")) {
         StartCoroutine("LocateFirst");
      }

      UpdateLvlNames();
   }

   // Coroutines
   System.Collections.IEnumerator LocateFirst() {
      // The scroll rect is enabled and the saved position applied only once the current frame has
      // ended.
      yield return new WaitForEndOfFrame();
      scroll.enabled = true;
      scroll.horizontalNormalizedPosition = PlayerPrefs.GetFloat("scrollCup");
   }

   // Публичные методы 
   public void UpdateLvlNames() {
      for(int a = 0; a < cupNames.Length; a++) {
         // Cup names take the one-based cup number.
         cupNames[a].UpdateCupName(a + 1);
      }
   }

   public void UpdateCups() {
      for(int a = 0; a < cupUnlock.Length; a++) {
         UpdateCup(a);
      }
   }

   public void UpdateCup(int x) {
      // The save key is built from the one-based cup number.
      cupInfo = Saving.getData(Saving.Player.cupStat, NumberFormat.GetDouble(x + 1));
      cupUnlock[x] = intParse.ParseFast(cupInfo.Substring(2, 1));
      if(cupUnlock[x] != 0) {
         isCupLocked[x] = false;
         anim_cups[x].SetBool("isDisabled", false);
         anim_cups[x].SetTrigger("Normal"); // Без этого бага у кнопки неактивна графика, не нажимается, и не активируется при смене сцены.
         // State 1 shows the task icon and stat as inactive, state 2 as active.
         if(cupUnlock[x] == 1) {
            tasks_icon[x].Deactivate();
            tasks_stat[x].DeactiveTask();
         } else {
            tasks_icon[x].Activate();
            tasks_stat[x].ActiveTask();
         }

         // The task count sits from index 3 up to the first comma; for '1120,0,0' that is length
         // 1, reading '0'.
         tempInt = cupInfo.IndexOf(',') - 3;
         cupTasksTotal = intParse.ParseFast(cupInfo.Substring(3, tempInt));
         lvlSprites[x].SetImage();
      } else {
         isCupLocked[x] = true;
         anim_cups[x].SetBool("isDisabled", true);
         lvlSprites[x].SetLocked();
      }
   }

   public void SelectCup(string cupData) {
      // cupData uses the format MenuCupLevel parses, with the cup number from index 2; both keys
      // are written before the lock check.
      Saving.setData("cup", cupData);
      Saving.setData("lvl", "n");
      tempInt = intParse.ParseFast(cupData.Substring(2));
      tempInt--;
      // The lock check uses the cached flag from UpdateCup and only shows the lock info.
      if(isCupLocked[tempInt]) {
         IconInfo.Instance.ShowInfoLockCup();
         return;
      }
      AudioManager.Instance.PlayUI(AudioManager.UI.Button);

      // The state is re-read from the save rather than taken from the cached array.
      cupUnlock[tempInt] = intParse.ParseFast(Saving.getData(Saving.Player.cupStat, NumberFormat.GetDouble(tempInt + 1)).Substring(2, 1));
      if(cupUnlock[tempInt] != 0) {
         AudioManager.Instance.PlayUI(AudioManager.UI.Button);
         Menu.Instance.HideMenu();
         MenuCupLevel.Instance.Show();
      } else {
         AudioManager.Instance.PlayUI(1);
      }
   }

   public void Show() {
      UIManager.ShowUI(UIManager.id.menuCups);
      UIManager.ShowUI(UIManager.id.menuCupsList);
      if(isFirstShow) {
         isFirstShow = false;
         StartCoroutine("LocateFirst");
      }
   }

   public void Hide() {
      // PlayerPrefs keeps the position across sessions so Start can restore it.
      PlayerPrefs.SetFloat("scrollCup", scroll.horizontalNormalizedPosition);
      UIManager.HideUI(UIManager.id.menuCups);
      UIManager.HideUI(UIManager.id.menuCupsList);
   }

   public void CheckTimer() {
      // Starts from the full state; only a cup found in state 1 turns the task button back on.
      lang_taskTimer.TextLang = "Full";
      IconInfo.Instance.TaskInfoBut(false);
      // Only the first cup in state 1 is handled; the method returns after it.
      for(int a = 0; a < cupUnlock.Length; a++) {
         if(cupUnlock[a] == 1) {
            // '0' means no timer runs, so this cup becomes the pending one and a fresh timer
            // starts.
            if(Saving.getData(Saving.Player.info, "cupTskTime") == "0") {
               Saving.setData(Saving.Player.info, "cupNewTsk", a.ToString());
               StartTaskTimer();
               IconInfo.Instance.TaskInfoBut(true);
               Saving.saveData();
            } else {
               if(Saving.getData(Saving.Player.info, "cupNewTsk") == "n") {
                  Saving.setData(Saving.Player.info, "cupNewTsk", a.ToString());
               }
               tempUlong = ulong.Parse(Saving.getData(Saving.Player.info, "cupTskTime"));
               // Elapsed time uses OfflineTime; e.g. a start of 1000, offline time 1600 and
               // taskTime 3600 give 600 elapsed and a 3000 countdown.
               if(TimeManager.OfflineTime != 0 && TimeManager.OfflineTime > tempUlong) {
                  tempUlong = TimeManager.OfflineTime - tempUlong;
                  tempUlong2 = ulong.Parse(Saving.getData(Saving.Static.staticValues, "taskTime"));
                  if(tempUlong >= tempUlong2) {
                     UnlockNewTask();
                  } else {
                     lang_taskTimer.Text = string.Empty;
                     taskTimer.SetTimer((int)(tempUlong2 - tempUlong));
                     taskTimer.StartTimer();
                     IconInfo.Instance.TaskInfoBut(true);
                  }
               } else {
                  // Without a usable time the timer shows its offline state.
                  taskTimer.OfflineTimer();
               }
            }
            return;
         }
      }
      // With no cup waiting for a task the timer start is cleared.
      Saving.setData(Saving.Player.info, "cupTskTime", "0");
   }

   void StartTaskTimer() {
      tempOnlineTime = TimeManager.OnlineTime();
      // Zero means online time could not be read, so no start is saved.
      if(tempOnlineTime != 0) {
         Saving.setData(Saving.Player.info, "cupTskTime", tempOnlineTime.ToString());
         lang_taskTimer.Text = string.Empty;
         taskTimer.SetTimer(intParse.ParseFast(Saving.getData(Saving.Static.staticValues, "taskTime")) - 1);
         taskTimer.StartTimer();
      } else {
         taskTimer.OfflineTimer();
      }
   }

   public void CheckCupTicketItem() {
      // Only the first locked cup is checked, and only while the ticket flag is '0'; enough stars
      // for that cup set it to '1'.
      if(Saving.getData(Saving.Player.info, "cupTick") == "0") {
         for(int a = 0; a < cupUnlock.Length; a++) {
            if(cupUnlock[a] == 0) {
               CoinsManager.updateStars();
               if(CoinsManager.stars >= intParse.ParseFast(Saving.getData(Saving.Static.cupUnlock, NumberFormat.GetDouble(a + 1)))) {
                  Saving.setData(Saving.Player.info, "cupTick", "1");
               }
               return;
            }
         }
      }
   }

   public void UnlockNewTask() {
      tempOnlineTime = TimeManager.OnlineTime();
      tempUlong = ulong.Parse(Saving.getData(Saving.Player.info, "cupTskTime"));
      // Elapsed time here uses OnlineTime, and must exceed the saved start.
      if(tempOnlineTime != 0 && tempOnlineTime > tempUlong) {
         tempUlong = tempOnlineTime - tempUlong;
         tempInt = intParse.ParseFast(Saving.getData(Saving.Static.staticValues, "taskTime"));
         if((int)tempUlong >= tempInt) {
            tempInt = intParse.ParseFast(Saving.getData(Saving.Player.info, "cupNewTsk"));
            // cupNewTsk holds the zero-based index, while the stat key is one-based, hence the
            // increment.
            if(cupUnlock[tempInt] == 1) {
               tempInt++;
               Saving.setData(Saving.Player.cupStat, NumberFormat.GetDouble(tempInt), Saving.getData(Saving.Player.cupStat, NumberFormat.GetDouble(tempInt)).Remove(2, 1).Insert(2, "2"));
               UpdateCup(tempInt - 1);
               IconInfo.Instance.UpdateCups();
               // The start advances by exactly taskTime rather than to now, so surplus time
               // carries to the next cup: start 1000, taskTime 3600 and now 8000 give a new start
               // of 4600.
               tempUlong = ulong.Parse(Saving.getData(Saving.Player.info, "cupTskTime")) + ulong.Parse(Saving.getData(Saving.Static.staticValues, "taskTime"));
               Saving.setData(Saving.Player.info, "cupTskTime", tempUlong.ToString());
               Saving.setData(Saving.Player.info, "cupNewTsk", "n");
               CheckTimer();  // Для проверки второго таска
            }
         } else {
            // Not yet due, so CheckTimer re-arms the countdown.
            CheckTimer();
         }
      } else {
         taskTimer.OfflineTimer();
      }
   }

   /// <summary>
   /// Unlocks only the first locked cup in index order.
   /// </summary>
   public void UnlockNewCup() {
      for(int a = 0; a < cupUnlock.Length; a++) {
         if(cupUnlock[a] == 0) {
            // A new cup: both score flags at "1" (nothing to report), state 2 (a task is active)
            // with task 0, and zero best and total records.
            Saving.setData(Saving.Player.cupStat, NumberFormat.GetDouble(a + 1), "1120,0,0");
            Saving.setData(Saving.Player.info, "cupTick", "0");
            return;
         }
      }
   }
}
