// SKELETON: to be replaced
using UnityEngine;
public class Types : MonoBehaviour
{
    public void Difficult(int difficult) { }
}
