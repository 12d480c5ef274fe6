using UnityEngine;
using TMPro;

public class IngameTypeCrystalUI : MonoBehaviour {   //Work on crystal UI icon

    public static IngameTypeCrystalUI Instance { get; private set; }

    [SerializeField] private TextMeshPro text_count; //Text for crystal icon. example : 1/40 crystals
    [SerializeField] private Animator anim;   //Code for crystal animation

    [SerializeField] private SpriteRenderer spr_done; //Sprite that displayed when crystal objective is completed

    /// <summary>
    /// Counts seconds since the last ShowResult; Update only runs while the script is enabled.
    /// </summary>
    private float timerHide;
    private float timerHideMax = 2.5f;  //How long until crystal UI try to hide


    void Awake(){
        Instance = this;
    }

    public void Prepare(){ //Display correct icon
        if (IngameTypeCrystal.Instance.CurrentCrystalCount > 0){ //If crystal objective wasn't completed yet
            spr_done.enabled = false;  //Hide check icon
        }else{    //Otherwise shows check icon
            spr_done.enabled = true;
        }
    }
    public void DisableAnim(){   //Disable crystal UI animation
        anim.enabled = false;
    }
    /// <summary>
    /// Calling this again restarts the 2.5 second window, so repeated breaks keep the icon on
    /// screen.
    /// </summary>
    public void ShowResult(){
        timerHide = 0; //Reset timer to hide crystal UI

        if (GameInfo.IsCup){   //If cup gamemode is active
            text_count.text = IngameTypeCrystal.Instance.Result.ToString();   //Shows how much crystals was broken in this session
        }else if (IngameTypeCrystal.Instance.CurrentCrystalCount > 0){     //If normal gamemode is active and crystal objective wasn't completed yet
            text_count.text = IngameTypeCrystal.Instance.CurrentCrystalCount.ToString();  //Shows how much crystals left
        }else{     //If crystal objective is completed
            // At zero or below the number is cleared and the check sprite replaces it.
            text_count.text = string.Empty;
            spr_done.enabled = true;   //Change crystal UI to check symbol
        }

        // Enabling the script starts Update, which hides the icon after timerHideMax seconds.
        enabled = true;   //Enable this script
        anim.enabled = true;
        anim.Play("show");  //Show crystal UI animation
    }
    public void HideResult(){
        anim.Play("off", -1, 0); //Force turn off animation when there is new animation to play
        // Disabling stops Update, so the timed hide cannot replay after the forced off state.
        enabled = false;  //Disable script to prevent UI animation turning back on
    }
    void Update (){
        timerHide += Time.deltaTime;   //Calculate time spent

        // Once the 2.5 seconds pass, the script disables itself, so hide plays once per show.
        if (timerHide > timerHideMax){   //If time spent is greater than 2.5 second
            enabled = false;   //Disable this script
            anim.Play("hide");  //Play hide animation
        }
    }
}
