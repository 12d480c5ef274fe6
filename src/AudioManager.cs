// SKELETON: to be replaced
using UnityEngine;
public class AudioManager : MonoBehaviour
{
    public enum UI { Button }
    public enum breakID { crystal, trap }
    public static AudioManager Instance { get; private set; }
    public GameObject AudioObject;
    public void PlayBreakSound(breakID id, Transform at) { }
    public void PlayBuySound(int id) { }
    public void PlayEquipSound(int id) { }
    public void PlayGenericSound(int id) { }
    public void PlayItemSound(int id) { }
    public void PlayNatureSound(int id, Transform at) { }
    public void PlaySpecificSound(int id, Transform at) { }
    public void PlayUI(int id) { }
    public void PlayUI(UI id) { }
    public void PlayVoiceSound(Transform at) { }
    public void setSound(bool on) { }
}
