using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LvlSprite : MonoBehaviour {   //Work on level preview picture on level selection screen

    [SerializeField] private int lvl;
    private Image img_lvl;   //Level preview picture
    [SerializeField] private bool isCup;

    void Awake(){
        img_lvl = GetComponent<Image>();
    }
    public void SetImage(){  //Set level picture
        if (isCup){
            // Cup sprites use a zero-based index while level sprites take lvl directly.
            img_lvl.sprite = GameInfo.Instance.GetSprCupScreen(lvl - 1);  //Get GameInfo sprite with specified level
        }else{
            img_lvl.sprite = GameInfo.Instance.GetSprLvlScreen(lvl);  //Get GameInfo sprite with specified level
        }
    }
    public void SetLocked(){   //Set locked level if its locked
        img_lvl.sprite = MenuTravel.Instance.spr_locked;   //Change to dumpster sprite
    }
}
