// SKELETON: to be replaced
using UnityEngine;
public static class RestoreManager
{
    public static void Add(MonoBehaviour obj) { }
    public static void Mark() { }
    public static void Restart() { }
    public static void Restore() { }
}
