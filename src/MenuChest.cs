using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MenuChest : MonoBehaviour {   //Work on chest selection UI

    public static MenuChest Instance {get;private set;}

    [SerializeField] private Animator anim_buttons;   //Button animation when chest is ready to open
    [SerializeField] private Animator anim_icon;   //Chest animation

    [SerializeField] private TextMeshProUGUI text_header;   //Chest name
    [SerializeField] private TextMeshProUGUI text_timeDesc;  //When chest is opening
    [SerializeField] private TextMeshProUGUI text_timeLeft;  //How long until chest is ready to open
    /// <summary>
    /// Each value row lines up with one entry of the chest reward string; more entries than rows
    /// will throw.
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] text_val;  //List of items can be gotten from this chest
    /// <summary>
    /// Shifted by one from text_val: the first item never shows a chance, so item a uses
    /// text_chance[a-1].
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] text_chance;  //Percentage drop chances for each item
    [SerializeField] private TextMeshProUGUI text_details;
    [SerializeField] private TextMeshProUGUI text_skins;
    [SerializeField] private PriceGems price_gems;
    [SerializeField] private Timer timer;
    

    private ChestsManager.ChestData chest;
    private ulong chestTime;

    private string tempData;
    private string[] tempValues;
    private int tempID;
    

    void Awake(){
        Instance = this;
    }

    public void Show(int _id){   //Open chest selection
        UIManager.ShowUI(UIManager.id.menuChest);
        tempID = _id;    
        UpdateInfo();
    }
    void UpdateInfo(){
        chest = ChestsManager.GetChest(tempID);
        text_header.text = Localization.GetString(chest.type.ToString() + "Chest");  //Update chest name

        // Playing "Normal" first resets the icon before switching to the chest type state.
        anim_icon.Play("Normal");
        anim_icon.Play(chest.type.ToString()); //Update chest icon

        tempData = Saving.getData(Saving.Static.chestsReward, chest.type.ToString());  //Ger all chest item can be gotten

        // Entries are split by '+'; the value comes before the first comma and the chance after
        // the last comma.
        tempValues = tempData.Split('+');   
        for (int a = 0;a < tempValues.Length;a++){
        
            tempData = tempValues[a].Substring(0, tempValues[a].IndexOf(",", System.StringComparison.Ordinal));   //Seperate and get reward value for each item
            text_val[a].text = "+" + tempData + "<sprite=0>";   //Update reward value for each item

            tempData = tempValues[a].Substring(tempValues[a].LastIndexOf(",", System.StringComparison.Ordinal)+1);  //Get percentage chance for each item
            if (tempData != "100"){   //If the chance isn't 100%
                // A first item below 100 would index text_chance[-1] and throw.
                text_chance[a-1].text = tempData + "%"; //Update chance for each item
            }else{
                if (a != 0){    //If item isn't first item
                    text_chance[a-1].text = string.Empty;  //Remove item chance text
                }
            }

            // Item 2 is car details and item 3 is skins; their rows are blanked when the reward is
            // no longer available.
            if (a == 2){  //If item isn't available
                if (ChestReward.AvailableDetailsCount <= 0){  //If cars details is maxed out
                    text_details.text = string.Empty;  //Remove item name
                    text_val[a].text = string.Empty;   //Remove item value
                    text_chance[a-1].text = string.Empty;  //Remove item chance percentage
                }
            }else if (a == 3){  //If item isn't available
                if (!ChestReward.AvailableSkins){  //if Skins items isn't available
                    text_skins.text = string.Empty;  //Remove item name
                    text_val[a].text = string.Empty;  //Remove item value
                    text_chance[a-1].text = string.Empty;  //Remove item chance percentage
                }
            }
        }

        // A startTime of zero means the chest timer has not started.
        if (chest.startTime == 0){    //If chest hasn't been unlocked yet
            // Ids above 3 are ad or gem chests with no timer; ids 0 to 3 wait on a timer.
            if (chest.id > 3){   //If this is ad chest or buy with gems chest
                text_timeDesc.text = string.Empty;  //Remove time text
                timer.HideTimer();  //Hide timer

                price_gems.UpdatePrice(intParse.ParseFast(Saving.getData(Saving.Static.shopPrices, "chest" + chest.id.ToString())));  //Update gems chest price
            }else{  //Otherwise
                text_timeDesc.text = Localization.GetString("timeWait");  //Update time text
                chestTime = ulong.Parse(Saving.getData(Saving.Static.staticValues, "ch" + chest.type.ToString()));  //The full wait
                timer.SetTimer((int)chestTime);  //Update timer
                price_gems.UpdatePrice(GemsTime.GetGemsPrice((int)chestTime));  //Update gems price of the full wait
            }
        }else{   //If chest has been unlocked
            if (chest.timeFinished){   //If chest had been unlocked, waited, and now waiting player to open
                text_timeDesc.text = string.Empty;  //Remove time text
                timer.HideTimer();  //Hide Timer
                anim_buttons.Play("open", -1, 0); //Activate open button
                // Returns early so the ad or gem buttons below do not replace the open button.
                return;
            }else{
                if (timer.IsTimerOffline){
                    TimeManager.OnlineTime();
                }
                // An OfflineTime of 0 means no server time, so time left cannot be worked out.
                if (TimeManager.OfflineTime == 0){  //If timer is offline
                    timer.OfflineTimer();  //Update timer icon to internet offline
                    anim_buttons.Play("offline", -1, 0);  //Activate offline button
                    return;
                }else{   //If timer is online
                    text_timeDesc.text = Localization.GetString("timeLeft");   //Update time text
                    // Time left is start plus duration minus now, held at 0 once now passes the end.
                    chestTime = chest.startTime + ulong.Parse(Saving.getData(Saving.Static.staticValues, "ch" + chest.type.ToString()));
                    chestTime = chestTime > TimeManager.OfflineTime ? chestTime - TimeManager.OfflineTime : 0;
                    //Calculate how much time left

                    timer.SetTimer((int)chestTime);  //Update time left
                    timer.StartTimer();   //Start count the time left
                    price_gems.UpdatePrice(GemsTime.GetGemsPrice((int)chestTime));  //Update gems price of the time left
                }
            }
        } 

        if (chest.adAvailable){   //If chest can be opened with an ad
            anim_buttons.Play("ad", -1, 0);   //Display ad button
        }else{    //Otherwise
            anim_buttons.Play("gems", -1, 0);   //Display gem button
        }
    }
    public void TimerFinished(){
        // The one second delay lets timing settle before UpdateInfo shows the open state.
        Invoke("UpdateInfo", 1);    //When timer is finished, wait for 1 second then update UI
    }
    public void Hide(){
        UIManager.HideUI(UIManager.id.menuChest);

        // Stops a pending refresh so a closed screen is not redrawn.
        if (IsInvoking("UpdateInfo")){
            CancelInvoke("UpdateInfo");
        }
        timer.StopTimer();
    }

    public void OpenChest(){   //open chest
        // Order matters: this screen and the main menu close before the open animation takes over.
        Hide();
        Menu.Instance.HideMenu();
        MenuChestOpen.Instance.Show(chest);
    }
    public void OpemChestGems(){  //Open chest using gems
        AudioManager.Instance.PlayUI(2);
        if (chest.id > 3){  //If chest can be access using Ad and gems
            // The price is read twice from saved data, once to check and once to deduct.
            if (CoinsManager.VerifyGems(intParse.ParseFast(Saving.getData(Saving.Static.shopPrices, "chest" + chest.id.ToString())))){
                CoinsManager.DeductGems(intParse.ParseFast(Saving.getData(Saving.Static.shopPrices, "chest" + chest.id.ToString())));
                OpenChest();
            }
        }else{   //If chest can only be access using gems and timer
            ulong gemTime;
            if (chest.startTime == 0){
                // An unstarted chest is priced on its full duration.
                gemTime = ulong.Parse(Saving.getData(Saving.Static.staticValues, "ch" + chest.type.ToString()));
            }else{
                if (TimeManager.OnlineTime() == 0){
                    timer.OfflineTimer();  //Update timer icon to internet offline
                    anim_buttons.Play("offline", -1, 0);  //Activate offline button
                    return;
                }else{   //If timer is online
                    gemTime = (chest.startTime + ulong.Parse(Saving.getData(Saving.Static.staticValues, "ch" + chest.type.ToString()))) - TimeManager.OfflineTime;
                }
            }

            GemsTime.UpdateGemTime();
            // Refreshes GemsTime rates first; the price grows with the seconds left, cast from
            // ulong to int.
            if (CoinsManager.VerifyGems(GemsTime.GetGemsPrice((int)gemTime))){
                CoinsManager.DeductGems(GemsTime.GetGemsPrice((int)gemTime));
                OpenChest();
            }
        }
    }
    public void OpenChestAd(){   //Pick this button when player want to see ad to open the chest
        AudioManager.Instance.PlayUI(2);
        // The reward comes back through OpenChestAd_success rather than here.
        AdsManager.Instance.ShowRewardedAD(1);
    }
    public void OpenChestAd_success(){  //Open chest after ad finished playing / no ad available
        OpenChest();
    }
}
