using TMPro;
using UnityEngine;

/// <summary>
/// The main camera, kept through scene loads: cut scenes and steering tilt on its Animator, the
/// messages shown in front of it during a run, slow motion, draw distance and the post effect of
/// the top quality.
/// </summary>
public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Named messages; the value is the message's index, the same one ShowMessage(int) takes.
    /// </summary>
    public enum ans_type { Skill_break = 4 }

    /// <summary>
    /// Tilt direction; the Animator's "rotation" gets -1, 0 or 1 in this order.
    /// </summary>
    public enum cam_rotation { left, middle, right }

    public static CameraManager Instance { get; private set; }

    /// <summary>
    /// The main camera's transform, placed by the level at each start and crash.
    /// </summary>
    public static Transform ThisTransform { get; private set; }

    [SerializeField] private Camera cam;
    [SerializeField] private Animator anim_camera;
    [SerializeField] private Behaviour sleekRender;
    [SerializeField] private float drawFar = 1000f, drawNear = 300f;

    /// <summary>
    /// Indexed by message id: 0 speed, 1 time, 2 checkpoint, 3 cup ticket, 4 crash, 6 energy,
    /// 7 explosion, 8 gate.
    /// </summary>
    [SerializeField] private Animator[] anim_messages;
    [SerializeField] private Animator anim_gift, anim_crystal, anim_timer, anim_help;
    [SerializeField] private TextMeshPro text_timer, text_help;

    /// <summary>
    /// Slow motion lasts slowMoTime seconds of real time; SlowMo uses slowMoScale.
    /// </summary>
    [SerializeField] private float slowMoTime = 1f, slowMoScale = 0.3f;

    private bool isSlowMo;
    private float slowMoEnd;

    private void Awake()
    {
        Instance = this;
        ThisTransform = cam.transform;
    }

    // ===== Cut scenes =====
    public void activateCutScene(string name)
    {
        anim_camera.Play(name, -1, 0f);
    }

    public void activateCutTrigger(string name)
    {
        anim_camera.SetTrigger(name);
    }

    /// <summary>
    /// Back to the camera that follows the player.
    /// </summary>
    public void deactivateCutScene()
    {
        anim_camera.Play("Game", -1, 0f);
    }

    public void cameraRotation(cam_rotation r)
    {
        anim_camera.SetFloat("rotation", (int)r - 1);
    }

    // ===== Messages =====
    public void ShowMessage(int id)
    {
        anim_messages[id].Play("show", -1, 0f);
    }

    public void ShowMessage(ans_type id)
    {
        ShowMessage((int)id);
    }

    public void ShowMessageGift()
    {
        anim_gift.Play("show", -1, 0f);
    }

    public void ShowMessageCrystal()
    {
        anim_crystal.Play("show", -1, 0f);
    }

    public void ShowMessageTimer(int timeLeft)
    {
        text_timer.text = timeLeft.ToString();
        anim_timer.Play("show", -1, 0f);
    }

    /// <summary>
    /// The key is a Localization key, shown in the current language.
    /// </summary>
    public void ShowHelpInfo(string key)
    {
        text_help.text = Localization.GetString(key);
        anim_help.Play("show", -1, 0f);
    }

    // ===== Slow motion =====
    public void SlowMo()
    {
        SlowMoActivate(slowMoScale);
    }

    /// <summary>
    /// Slows time to the given scale for slowMoTime seconds of real time. A pause (time scale 0)
    /// is never changed, at the start or at the end.
    /// </summary>
    public void SlowMoActivate(float scale)
    {
        isSlowMo = true;
        slowMoEnd = Time.unscaledTime + slowMoTime;
        if (Time.timeScale > 0f)
        {
            Time.timeScale = scale;
        }
    }

    private void Update()
    {
        if (isSlowMo && Time.unscaledTime >= slowMoEnd)
        {
            isSlowMo = false;
            if (Time.timeScale > 0f)
            {
                Time.timeScale = 1f;
            }
        }
    }

    // ===== Quality =====
    public void setDrawDistance(bool far)
    {
        cam.farClipPlane = far ? drawFar : drawNear;
    }

    public void setSleekRender(bool on)
    {
        sleekRender.enabled = on;
    }
}
