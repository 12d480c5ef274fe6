using UnityEngine;
using TMPro;

public class LvlName : MonoBehaviour {   //Work on level names text on level selection screen

    private TextMeshProUGUI text_lvl;  

    void Awake(){
        text_lvl = GetComponent<TextMeshProUGUI>();   //Level name text
    }
    public string lvlName {
        get{return text_lvl.text;}
    }
    public void UpdateLvlName(int lvlID){   //Change level name on text
        // The number is formatted by NumberFormat.GetDouble rather than a plain ToString.
        text_lvl.text = Localization.GetString("Level") + " " + NumberFormat.GetDouble (lvlID);
    }
    public void UpdateCupName(int cupID){  //Change cup tournament name on text
        text_lvl.text = Localization.GetString("Cup") + " " + NumberFormat.GetDouble (cupID);
    }
}
