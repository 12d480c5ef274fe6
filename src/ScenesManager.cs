// SKELETON: to be replaced
using UnityEngine;
public class ScenesManager : MonoBehaviour
{
    public static string CurrentSceneName { get; private set; }
    public static ScenesManager Instance { get; private set; }
    public void loadScene(string name) { }
}
