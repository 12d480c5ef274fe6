using UnityEngine;

/// <summary>
/// Steering from touches: a finger on the left half of the screen steers left, on the right half
/// right, and both together fire the ability. While the touch system is on, the back key (Escape)
/// or the app going to the background opens the pause.
/// </summary>
public class ControlManager : MonoBehaviour
{
    public static ControlManager Instance { get; private set; }

    public static bool isLeftPressed, isRightPressed;

    /// <summary>
    /// The UI's EventSystem object: UI clicks work only while it is active.
    /// </summary>
    [SerializeField] private GameObject obj_eventSystem;

    private bool isTouch;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (isTouch)
        {
            isLeftPressed = false;
            isRightPressed = false;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    if (touch.position.x < Screen.width * 0.5f)
                    {
                        isLeftPressed = true;
                    }
                    else
                    {
                        isRightPressed = true;
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GamePause.Instance.Show();
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause && isTouch)
        {
            GamePause.Instance.Show();
        }
    }

    /// <summary>
    /// Off: no steering, both flags read false, and no pause from the back key.
    /// </summary>
    public void TouchSystem(bool on)
    {
        isTouch = on;
        if (!on)
        {
            isLeftPressed = false;
            isRightPressed = false;
        }
    }

    public void EventSystem(bool on)
    {
        obj_eventSystem.SetActive(on);
    }
}
