using UnityEngine;
using UnityEngine.UI;

public class LivesUI_lobby : MonoBehaviour {  //Work on lives UI on lobby

    public static LivesUI_lobby Instance { get; private set; }

    /// <summary>
    /// Static and set in Awake, so only the last-created instance's images are used.
    /// </summary>
    private static Image[] images;
    private static float liveAlpha = 1;   //Lives sprite still visible
    private static float notAvailableAlpha = 0.2f;   //Lives sprite invisible
    private static Color tempColor;

    void Awake(){
        Instance = this;
        images = GetComponentsInChildren<Image>();  //Find all lives sprite 
    }
    public static void UpdateLives(){  //Update lives sprite
        tempColor = images[0].color;
        // Needs at least livesMAX child Images, or indexing goes out of range.
        for (int a = 0;a < LivesManager.livesMAX;a++){  //Max lives we will get from upgrade

            if (a < LivesManager.lives){   //If we have available live
                images[a].sprite = LivesManager.livesSprite[0];  //Use normal lives sprite
                tempColor.a = liveAlpha;
                images[a].color = tempColor;  //Change transparrance
            }else if (a < LivesManager.livesBUY){  //If from lives will be regenerated/are regenerating
                images[a].sprite = LivesManager.livesSprite[1]; //Use half lives sprite
                tempColor.a = liveAlpha;
                images[a].color = tempColor;  //Change transparrance
            }else{  //If from lives isn't available
                images[a].sprite = LivesManager.livesSprite[0];  //Use normal lives sprite
                tempColor.a = notAvailableAlpha;
                images[a].color = tempColor;  //Change transparrance
            }
        }
    }
}
