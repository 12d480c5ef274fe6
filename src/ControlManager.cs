// SKELETON: to be replaced
using UnityEngine;
public class ControlManager : MonoBehaviour
{
    public static ControlManager Instance { get; private set; }
    public static bool isLeftPressed, isRightPressed;
    public void EventSystem(bool on) { }
    public void TouchSystem(bool on) { }
}
