// SKELETON: to be replaced
using UnityEngine;
public class ObjBreakManager : MonoBehaviour
{
    public static ObjBreakManager Instance { get; private set; }
    public void BreakObject(Mesh mesh, Transform at) { }
}
