// SKELETON: to be replaced
using UnityEngine;
public class Traps : MonoBehaviour
{
    public static Traps Instance { get; private set; }
    public void BeginTimer() { }
    public void Restore() { }
    public void StopTimer() { }
}
