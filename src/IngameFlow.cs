/*
 * Runs a level from spawn to result. Awake spawns the player prefab and collects the Checkpoint
 * children as start positions. The saved "startPos" value indexes into them and is re-read through
 * RefreshPos before each use. StartPosition places camera and player, then either opens the lobby
 * or calls Begin. Begin starts the run and schedules BeginUI and then BeginUI_other with Invoke,
 * and HideUI cancels both pending calls. A crash or a finish hides the HUD and shows results after
 * 1.5 seconds.
 */
using UnityEngine;

public class IngameFlow : MonoBehaviour
{

    [SerializeField]
    private GameObject player;

    /// <summary>
    /// Static and indexed by the saved startPos; for example, "2" selects the third Checkpoint
    /// child. The saved value must stay below the array length.
    /// </summary>
    private static Checkpoint[] startPositions;
    private static int position;

    public static IngameFlow Instance { get; private set; }

    private void Awake()
    {

        Instance = this;
        startPositions = GetComponentsInChildren<Checkpoint>();
        Instantiate(player, transform);
    }

    private void Start()
    {
        PlayerSkinUpdate.Instance.EquipItems();
        PlayerFlow.Instance.UpdatePlayerSkin();
        GamePause.Instance.PrepareData();

        // On the first run of the training level (intro "0"), the player is placed but the intro
        // is shown instead of calling StartPosition, so no lives check, lobby or Begin happens
        // here.
        if (Saving.getData(Saving.Player.info, "intro") == "0" && ScenesManager.CurrentSceneName == "lvl_training")
        {
            RefreshPos();

            //position before start - to avoid teleport camera
            CameraManager.ThisTransform.position = startPositions[position].ThisTransform.position;
            CameraManager.ThisTransform.rotation = startPositions[position].ThisTransform.rotation;

            //Set player to start position
            PlayerFlow.PlayerTransform.position = new Vector3(startPositions[position].ThisTransform.position.x, startPositions[position].ThisTransform.position.y + 0.1f, startPositions[position].ThisTransform.position.z);
            PlayerFlow.PlayerTransform.rotation = startPositions[position].ThisTransform.rotation;

            IntroFlow.Instance.showIntro();
        }
        else
        {
            StartPosition();
        }
    }

    private void RefreshPos()
    {
        // Re-read from the save on each call, so values written by SetCheckpoint or
        // ResetStartPosition are picked up.
        position = intParse.ParseFast(Saving.getData("startPos"));
    }

    public void SetCheckpoint()
    {
        //load position
        RefreshPos();

        //add position
        position++;

        //Save position
        Saving.setData("startPos", position.ToString());

        //make screen
        Snapshot.Instance.TakeScreenshotPoint();

        //restore
        RestoreManager.Mark();

        // Order matters: startPos has just been saved as at least "1", so for the timer type
        // IngameType.SetCheckpoint stores the time left plus 5.
        IngameType.Instance.SetCheckpoint();
        PlayerAbil.Instance.SetCheckpoint();
    }

    public void Restart()
    {
        // A position above 0 means a checkpoint was reached, so GameRestart is shown; otherwise
        // the whole level restarts.
        RefreshPos();
        //restart last point
        if (position > 0)
        {
            GameRestart.Instance.Show();
        }
        else
        {
            RestartStart();
        }
    }

    public void ResetStartPosition()
    {
        // Resets the saved index and then each Checkpoint's own state.
        Saving.setData("startPos", "0");
        for (var a = 0; a < startPositions.Length; a++)
        {
            startPositions[a].RestartCheckpoint();
        }
    }

    public void RestartStart()
    {
        //restart all
        RestoreManager.Restart();

        // Runs before PrepareType because PrepareType ends in IngameType.SetCheckpoint. That call
        // reads startPos, so with startPos at "0" the timer snapshot gets no 5-second bonus.
        ResetStartPosition();
        GameInfo.UpdateInfo();
        IngameType.Instance.PrepareType();
        GamePause.Instance.PrepareData();
        PlayerAbil.Instance.RestartStart();
        RestartAction();
    }

    public void RestartAction()
    {
        CoinsManager.resetIngameGifts();
        PlayerFlow.Instance.Restart();
        // Break stops the type handler before UpdateToLastPoint writes back the saved progress and
        // StartPosition places the player.
        IngameType.Instance.Break();
        IngameType.Instance.UpdateToLastPoint();
        PlayerAbil.Instance.RestoreCheckpoint();
        StartPosition();
        UIManager.HideUI(UIManager.id.loadScreen);
        UIManager.HideUI(UIManager.id.loadIndicator);
        // Restores normal time at the end, so a run restarted from a frozen state moves again.
        Time.timeScale = 1;
        MusicManager.Instance.ChangeMusic(1);
    }

    private void StartPosition()
    {
        // Cancels any pending BeginUI and BeginUI_other from a previous start before placing the
        // player again.
        HideUI();

        RefreshPos();

        //position before start - to avoid teleport camera
        CameraManager.ThisTransform.position = startPositions[position].ThisTransform.position;
        // The camera snaps to the checkpoint pose first. The player is then set 0.1 units above
        // the checkpoint's position with the same rotation.
        CameraManager.ThisTransform.rotation = startPositions[position].ThisTransform.rotation;

        //Set player to start position
        PlayerFlow.PlayerTransform.position = new Vector3(
            startPositions[position].ThisTransform.position.x,
            startPositions[position].ThisTransform.position.y + 0.1f,
            startPositions[position].ThisTransform.position.z
        );

        PlayerFlow.PlayerTransform.rotation = startPositions[position].ThisTransform.rotation;

        RestoreManager.Restore();

        //is there any lives?
        if (LivesManager.lives < LivesManager.livesBUY)
        {
            // Fewer lives than LivesManager.livesBUY routes to the lobby instead of starting the
            // run.
            Lobby();
        }
        else
        {
            Begin();
        }
    }

    private void Lobby()
    {
        //disable to skip local pause
        ControlManager.Instance.TouchSystem(false);

        //Allow to make click on game UI
        ControlManager.Instance.EventSystem(true);

        //Port to lobby
        PlayerFlow.Instance.PlayerLobby();

        PlayerSkinUpdate.Instance.SetLobbyPlayerPos();
        GameLobby.Instance.Show();
    }

    public void Begin()
    {
        //Prevent player clicks on UI ingame
        ControlManager.Instance.EventSystem(false);

        RefreshPos();

        CoinsManager.UpdateGiftsUI(CoinsManager.giftsID.ingame);

        PlayerSkinUpdate.Instance.SetGamePlayerPos(PlayerFlow.SledgeID);
        CameraManager.Instance.activateCutScene("Start");
        // The "Start" cut-scene lasts 0.2 seconds before deactivateCutScene ends it.
        Invoke("deactivateCutScene", 0.2f);
        PlayerFlow.Instance.startMove();
        Snapshot.Instance.TakeScreenshotStart();

        IngameType.Instance.Begin();
        PlayerAbil.Instance.Begin();
        GameInfoStart.Instance.ShowGameInfo();

        // The controls appear after 3.5 seconds, and BeginUI_other adds the rest of the HUD 2
        // seconds later, about 5.5 seconds after Begin.
        Invoke("BeginUI", 3.5f);
    }

    private void BeginUI()
    {
        //show Control UI
        ControlUI.Instance.Show();

        //enable touch ingame again
        ControlManager.Instance.TouchSystem(true);

        //Some Helplers
        Invoke("BeginUI_other", 2f);
    }

    /// <summary>
    /// The task UI appears only for an unfinished task; type 1 shows the timer and type 3 the
    /// crystal UI.
    /// </summary>
    public void BeginUI_other()
    {
        //pause UI
        PauseUI.Instance.Show();

        //hearts UI
        LivesUI.Instance.UpdateLives();

        //Show TaskUI
        if (GameInfo.IsTask && !GameInfo.IsTaskDone)
        {
            TaskUI.Instance.Show();
        }

        if (PlayerAbil.Instance.IsAbil)
        {
            PlayerAbil.Instance.ShowAbil();
        }

        //Waktu level
        if (GameInfo.Type == 1)
        {
            IngameTypeTime.Instance.ShowTimer();
        }

        //Kristal count
        else if (GameInfo.Type == 3)
        {
            IngameTypeCrystal.Instance.ShowUI();
        }
    }

    /// <summary>
    /// Cancelling the pending BeginUI and BeginUI_other keeps controls, touch and HUD parts from
    /// coming back after a crash or restart that happens in the first seconds of a run.
    /// </summary>
    public void HideUI()
    {
        // BeginUI is cancelled without checking, while BeginUI_other is checked first; both calls
        // end with neither pending.
        CancelInvoke("BeginUI");
        if (IsInvoking("BeginUI_other"))
        {
            CancelInvoke("BeginUI_other");
        }

        ControlUI.Instance.HideUI();
        PauseUI.Instance.Hide();
        LivesUI.Instance.Hide();
        GiftsUI_ingame.Instance.HideUI();

        //Hide TaskUI
        if (GameInfo.IsTask)
        {
            TaskUI.Instance.Hide();
        }

        if (PlayerAbil.Instance.IsAbil)
        {
            PlayerAbil.Instance.HideUI();
        }

        //Should be off by itself, but just to be safe
        if (GameInfo.Type == 1)
        {
            IngameTypeTime.Instance.HideTimer();
        }
        else if (GameInfo.Type == 3)
        {
            IngameTypeCrystalUI.Instance.HideResult();
        }
    }

    private void deactivateCutScene()
    {
        CameraManager.Instance.deactivateCutScene();
    }

    /// <summary>
    /// Does nothing while at least one life remains. Outside cup runs, a GameFail event is logged
    /// with the scene name.
    /// </summary>
    public void PlayerBreak()
    {
        //remove extra hearts
        if (LivesManager.lives < 1)
        {
            PlayerBreakAction();

            if (!GameInfo.IsCup)
            {
                ServiceManager.Instance.FirebaseLogEvent("GameFail", ScenesManager.CurrentSceneName, GameInfo.GameData);
            }
        }
    }

    public void PlayerBreakAction()
    {
        // A crash always records a failed result, then points the camera at the player before
        // results appear 1.5 seconds later.
        GameResults.SetResult(false);
        ControlManager.Instance.TouchSystem(false);
        CameraManager.Instance.activateCutScene("Break");
        CameraManager.ThisTransform.position = PlayerFlow.PlayerTransform.position;
        CameraManager.ThisTransform.rotation = PlayerFlow.PlayerTransform.rotation;
        PlayerFlow.Instance.PlayerBreak();
        IngameType.Instance.Break();
        HideUI();

        if (PlayerAbil.Instance.IsAbil)
        {
            PlayerAbil.Instance.HideAbil();
        }

        Invoke("ShowResults", 1.5f);
    }

    public void PlayerFinish()
    {
        // isTypeDone decides success by type and, for the timer type, also stops the timer.
        GameResults.SetResult(IngameType.Instance.isTypeDone());
        ControlManager.Instance.TouchSystem(false);
        CameraManager.Instance.activateCutScene("Break");
        CameraManager.ThisTransform.position = PlayerFlow.PlayerTransform.position;
        CameraManager.ThisTransform.rotation = PlayerFlow.PlayerTransform.rotation;
        PlayerFlow.Instance.PlayerFinish();
        // Unlike PlayerBreakAction, HideAbil is called here without checking IsAbil.
        PlayerAbil.Instance.HideAbil();
        HideUI();
        Invoke("ShowResults", 1.5f);
    }

    private void ShowResults()
    {
        GameResults.Instance.Show();
    }
}
