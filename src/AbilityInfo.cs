/*
 * Reads the first character of the saved itemID and enables the sphere trigger only while the
 * "abilInfo" counter is below 3 and that character is '0', '3' or '4'. Entering the trigger at
 * full power shows the ability hint in slow motion.
 */
using UnityEngine;

public class AbilityInfo : MonoBehaviour
{
    SphereCollider col;
    char abilID;

    private void Start()
    {
        abilID = Saving.getData(Saving.Player.player, "itemID")[0];

        if (PlayerPrefs.GetInt("abilInfo") < 3)
        {
            if (abilID == '0' || abilID == '3' || abilID == '4')
            {
                col = GetComponent<SphereCollider>();
                col.enabled = true;
            }
        }

        // Trigger messages still reach a disabled MonoBehaviour, so the hint keeps working after
        // this.
        enabled = false;
    }

    private void OnTriggerEnter()
    {
        if (PlayerAbil.Instance.Power == 100)
        {
            ControlUI.Instance.ShowAbil();
            CameraManager.Instance.SlowMoActivate(0.75f);   
        }

        // The counter grows on every entry, even when no hint was shown.
        PlayerPrefs.SetInt("abilInfo", PlayerPrefs.GetInt("abilInfo") + 1);
    }
}
