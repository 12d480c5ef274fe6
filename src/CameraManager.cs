// SKELETON: to be replaced
using UnityEngine;
public class CameraManager : MonoBehaviour
{
    public enum ans_type { Skill_break }
    public enum cam_rotation { left, middle, right }
    public static CameraManager Instance { get; private set; }
    public static Transform ThisTransform { get; private set; }
    public void ShowHelpInfo(string key) { }
    public void ShowMessage(int id) { }
    public void ShowMessage(ans_type id) { }
    public void ShowMessageCrystal() { }
    public void ShowMessageGift() { }
    public void ShowMessageTimer(int timeLeft) { }
    public void SlowMo() { }
    public void SlowMoActivate(float duration) { }
    public void activateCutScene(string name) { }
    public void activateCutTrigger(string name) { }
    public void cameraRotation(cam_rotation r) { }
    public void deactivateCutScene() { }
    public void setDrawDistance(bool far) { }
    public void setSleekRender(bool on) { }
}
