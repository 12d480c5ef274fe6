/*
 * Shows CoinsManager.stars as text whenever UpdateUI is called. DisableAnim switches off the
 * animator, and nothing in this class turns it back on.
 */
using UnityEngine;
using TMPro;

public class StarsUI : MonoBehaviour
{
    private Animator anim;
    private TextMeshProUGUI text;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        text = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void UpdateUI()
    {
        text.text = CoinsManager.stars.ToString();
    }

    private void DisableAnim()
    {
        anim.enabled = false;
    }

}
