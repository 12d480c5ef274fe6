// SKELETON: to be replaced
using UnityEngine;
public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance { get; private set; }
    public void ChangeMusic(int id) { }
    public void PlayTrainMusic() { }
    public void setMusic(bool on) { }
}
