// SKELETON: to be replaced
using UnityEngine;
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance { get; private set; }
    public void ShowRewardedAD(int adGroupId) { }
    public void StartSimpleAD() { }
}
