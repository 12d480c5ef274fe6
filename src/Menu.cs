using System.Collections.Generic;
using UnityEngine;

public class Menu : MonoBehaviour {  //Work on main menu selection detail UI

    public static Menu Instance {get;private set;}

    [SerializeField] private Animator[] menuButtons;  //List of main menu buttons
    /// <summary>
    /// Value 3 stands for "nothing selected"; it must stay out of range of the three menu indices.
    /// </summary>
    private static int selectedMenu = 3;   //3 means no menu screen is selected

    void Awake(){
        Instance = this;
    }

    public void ShowMenu(){   //Show main menu button UI
        UIManager.ShowUI(UIManager.id.menu);
        CoinsManager.UpdateGiftsUI(CoinsManager.giftsID.menu);
        CoinsManager.UpdateGemsUI(CoinsManager.gemsID.menu);
        CoinsManager.UpdateStarsUI(CoinsManager.starsID.menu);
        CameraManager.Instance.activateCutScene("MenuMain1");  //Change camera view
        // The saved value selects the tab; an index beyond menuButtons would throw.
        SelectMenu (intParse.ParseFast(Saving.getData(Saving.Player.info, "menu")));  //Open last selected menu
    }
    public void HideMenu(){   //Hide main menu button UI
        UIManager.HideUI(UIManager.id.menu);
        UnselectMenu();
        // Reset so the next ShowMenu opens the saved tab even if it matches the previous one.
        selectedMenu = 3;
    }
    public void SelectSettings(){   //Open settings when player press settings button
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        MenuSettings.Instance.Show();
    }

    public void SelectMenu(int menuID){  //Open menu of main menu button
        // Picking the open tab again does nothing: no sound, no reopen.
        if (menuID == selectedMenu){
            return;
        }

        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        UnselectMenu();

        selectedMenu = menuID;
        // Index 3 or above would throw here, since only 0 to 2 are handled.
        menuButtons[selectedMenu].SetBool("active", true);  //Activate only this menu button
        menuButtons[selectedMenu].SetTrigger("Normal");  //Activate only this menu button
        Saving.setData(Saving.Player.info, "menu", selectedMenu.ToString());  //Save menu selection

        switch (selectedMenu){
            case 0:    //Player pick travel menu
                MenuTravel.Instance.Show();
                break;
            case 1:    //player pick cups menu
                MenuCups.Instance.Show();
                break;
            case 2:    //player pick shop menu
                MenuShop.Instance.Show();
                break;
        }
    }
    void UnselectMenu(){    //Close all menus
        // Skips closing when nothing is open, which also avoids indexing menuButtons at 3.
        if (selectedMenu == 3){
            return;
        }

        menuButtons[selectedMenu].SetBool("active", false);  //Deactivate current menu
        menuButtons[selectedMenu].SetTrigger("Normal");  //Deactivate current button

        switch (selectedMenu){
            case 0:    //Close travel menu
                MenuTravel.Instance.Hide();
                break;
            case 1:    //Close cup menu
                MenuCups.Instance.Hide();
                break;
            case 2:    //Close shop menu
                MenuShop.Instance.Hide();
                break;
        }
    }
}
