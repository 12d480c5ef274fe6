using UnityEngine;
using TMPro;

public class LvlStarsTotal : MonoBehaviour {   //Work on how much stars got on selected differens level

    private TextMeshProUGUI text_stars;

    void Awake(){
        text_stars = GetComponent<TextMeshProUGUI>();   //Stars text
    }
    public string lvlStarsTotal {
        get{return text_stars.text;}
    }
    public void UpdateStarsTotal(int stars){   //Update stars text on selected level
        text_stars.text = stars.ToString() + " / 3";  //Shows progress. For example 1 / 3 stars
    }
    public void UpdateStarsUnlock(int stars){   //Update stars text on locked level
        // The "<sprite=0>" tag draws the first sprite of the TextMeshPro sprite asset before the
        // number.
        text_stars.text = "<sprite=0>" + NumberFormat.UpdateNumber(stars);  //Shows how much stars is required. For eample <sprite>0 4000
    }
}
