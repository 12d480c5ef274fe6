using UnityEngine;
using TMPro;

public class MenuPlayerSkin : MonoBehaviour
{
    private delegate void HideSkin();
    private HideSkin d_hideSkin;

    private delegate void UnhideSkin();
    private UnhideSkin d_unhideSkin;

    private delegate void SkinStat();
    private SkinStat d_updateSkinStat;

    // Type Change arrows
    [SerializeField]
    private UnityEngine.UI.Button but_left, but_right;

    // Buy button
    [SerializeField]
    private UnityEngine.UI.Button but_buy;
    private Animator anim_butBuy;
    private PriceGifts price_buy;

    // Color Buttons arrays
    [SerializeField]
    private UnityEngine.UI.Button[] but_colors;
    [SerializeField]
    private UnityEngine.UI.Image[] img_colors;
    [SerializeField]
    private Animator anim_butSledge, anim_butAnimal, anim_colors;
    private Animator[] anim_butColors = new Animator[7];

    //Selection and buttons
    private Animator window;
    private string tempSelection;
    private static int[] skinData = new int[2]; 
    public static int[] SkinData { get { return skinData; } }
    private static int skinTypeMax;
    private string selType, selSkin;

    //Temps
    private int tempInt;
    private bool skinHidden, isSledge;

    // Use this for initialization
    public static MenuPlayerSkin Instance { get; private set; }
    void Awake()
    {
        Instance = this;
        anim_butBuy = GetComponent<Animator>();
        for (int a = 0; a < but_colors.Length; a++)
        {
            anim_butColors[a] = but_colors[a].GetComponent<Animator>();
        }
        window = GetComponent<Animator>();
        price_buy = but_buy.GetComponentInChildren<PriceGifts>();
    }

    void Start()
    {
        enabled = false;
    }


    public void UpdateSledgeSkin()
    {
        selType = "sledgeID";
        selSkin = "sledgeSkins";
        PrepareSelType();
        PrepareSelSkin();
        PlayerSkinUpdate.Instance.UpdateSledge(skinData[0], skinData[1]);
    }
    // ===== Show =====
    public void Show()
    {
        UIManager.ShowUI(UIManager.id.menuPlayerSkin);
        window.Play("show", -1, 0f);
        HideBuyButton();
        if (Saving.getData("skin") == "0")
            ShowSledge();
        else
            ShowAnimal();

    }

    // ===== Update SKins Prices =====
    private void UpdatePrice() {
        if (isSledge)
        {
            price_buy.UpdatePrice(
                intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "sledCnt")) *
                intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "newColor")));
        }
        else
        {
            price_buy.UpdatePrice(
                intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "animlCnt")) *
                intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "newColor")));
        }
    }
    // ===== Go to Sledege Skin =====
    private void ShowSledge()
    {
		CameraManager.Instance.activateCutScene("MenuSledges");
        anim_butSledge.SetBool("active", true);
        anim_butSledge.SetTrigger("Normal");
        anim_butAnimal.SetBool("active", false);
        anim_butAnimal.SetTrigger("Normal");

        //Methods linked to Sledge Skins
        d_hideSkin = PlayerSkinUpdate.Instance.HideSledge;
        d_unhideSkin = PlayerSkinUpdate.Instance.UnhideSledge;
        d_updateSkinStat = UpdateSledgeStat;

        //Identification used to Update and Assign
        selType = "sledgeID";
        selSkin = "sledgeSkins";
        skinTypeMax = Saving.getData(Saving.Player.skin, selSkin).Length;
        isSledge = true;

        //Update Skin Selection to show on screen
        SetupSelection();
        UpdateSkin();

        UpdateSelectedSprite();
    }
    private void UpdateSledgeStat()
    {
        tempSelection = Saving.getData(Saving.Player.sledgeStat, NumberFormat.GetDouble(skinData[0]));
    }
    // ===== Go to Animal Skin =====
    private void ShowAnimal()
    {
		CameraManager.Instance.activateCutScene("MenuAnimal");

        anim_butSledge.SetBool("active", false);
        anim_butSledge.SetTrigger("Normal");
        anim_butAnimal.SetBool("active", true);
        anim_butAnimal.SetTrigger("Normal");

        //Methods linked to Animal Skins
        d_hideSkin = PlayerSkinUpdate.Instance.HideAnimal;
        d_unhideSkin = PlayerSkinUpdate.Instance.UnhideAnimal;
        d_updateSkinStat = UpdateAnimalStat;

        //Identification used to Update and Assign
        selType = "animalID";
        selSkin = "animalSkins";
        skinTypeMax = Saving.getData(Saving.Player.skin, selSkin).Length;
        isSledge = false;

        //Update Skin Selection to show on screen
        SetupSelection();
        UpdateSkin();

        UpdateSelectedSprite();
    }
    private void UpdateAnimalStat()
    {
        tempSelection = Saving.getData(Saving.Player.animStat, NumberFormat.GetDouble(skinData[0]));
    }

    // ===== Update Skin Buttons Sprites and States =====
    private void UpdateSkin() {
        d_updateSkinStat();

        for (int a = 0; a < tempSelection.Length; a++)
        {

            //Assigning Items Sprites
            if (isSledge)
            {
                img_colors[a].overrideSprite = PlayerSkin.Instance.playerSprite.sledge[skinData[0]].spr[a];
            }
            else
            {
                img_colors[a].overrideSprite = PlayerSkin.Instance.playerSprite.animal[skinData[0]].spr[a];
            }
            switch (tempSelection.Substring(a, 1))
            {
                //Lock button
                case "0":
                    but_colors[a].interactable = false;
                    anim_butColors[a].SetTrigger("Disabled");
                    anim_butColors[a].SetBool("active", false);
                    anim_butColors[a].SetBool("locked", true);
                    break;
                //Purchase Button
                case "1":
                    but_colors[a].interactable = true;
                    anim_butColors[a].SetTrigger("Normal");
                    anim_butColors[a].SetBool("active", false);
                    anim_butColors[a].SetBool("locked", true);
                    break;
                //Owned Skin Option
                case "2":
                    but_colors[a].interactable = true;
                    anim_butColors[a].SetTrigger("Normal");
                    anim_butColors[a].SetBool("locked", false);
                    anim_butColors[a].SetBool("active", false);
                    break;
            }
        }

        //Update Color Selections missing
        if (tempSelection.Length < but_colors.Length)
        {
            for(int a = tempSelection.Length; a < but_colors.Length;a++)
            {
                but_colors[a].interactable = false;
                anim_butColors[a].SetTrigger("Disabled");
                anim_butColors[a].SetBool("active", false);
                anim_butColors[a].SetBool("locked", false);
            }
        }
        anim_colors.Play(tempSelection.Length.ToString());
    }

    // ===== Update Selected Sprite ======
    private void UpdateSelectedSprite()
    {
        anim_butColors[skinData[1]].SetBool("active", true);
        but_colors[skinData[1]].interactable = false;
    }

    // ===== Update Selected Mesh  =====
    private void UpdateSelectedMesh()
    {
        if (isSledge)
        {
            PlayerSkinUpdate.Instance.UpdateSledge(skinData[0], skinData[1]);
        }
        else
        {
            PlayerSkinUpdate.Instance.UpdateAnimal(skinData[0], skinData[1]);
        }
    }

    // ===== Update after general selection =====
    private void SetupSelection()
    {
        //Unhide model, turn off Lock Sprite & Sprite Selection, turn on arrows
        if(skinHidden)
        {
            skinHidden = false;

            if (isSledge)
            {
                LockSprites.spr[0].enabled = false;
            }
            else
            {
                LockSprites.spr[1].enabled = false;
            }
            IconInfo.Instance.HideTopInfo();

            d_unhideSkin();

            //Interactable Arrows
            but_left.interactable = true;
            but_right.interactable = true;
        }


        //Update Skin Selection from saving
        PrepareSelType();
        PrepareSelSkin();

        //Update model
        UpdateSelectedMesh();
    }

    // ===== Update Selected Type ======
    private void PrepareSelType()
    {
        tempInt = intParse.ParseFast(Saving.getData(Saving.Player.skin, selType));
        if (skinData[0] != tempInt)
        {
            skinData[0] = tempInt;
        }
    }

    // ===== Update Selected Skin ======
    private void PrepareSelSkin()
    {
        tempInt = intParse.ParseFast(Saving.getData(Saving.Player.skin, selSkin).Substring(skinData[0], 1));
        if (skinData[1] != tempInt)
        {
            skinData[1] = tempInt;
        }
    }

    // ===== Set Skin Selection after change or Buy =====
    private void SetSelType()
    {
        Saving.setData(Saving.Player.skin, selType, skinData[0].ToString());
    }
    private void SetSelSkin()
    {
        Saving.setData(Saving.Player.skin, selSkin, Saving.getData(Saving.Player.skin, selSkin).Remove(skinData[0], 1).Insert(skinData[0], skinData[1].ToString()));
    }

    // ===== Hide =====
    public void Hide()
    {
        window.Play("hide", -1, 0f);
        UIManager.HideUI(UIManager.id.menuPlayerSkin);
        SetupSelection();
        HideBuyButton();
    }

    // ===== Select Skin =====
    public void SelectSledge()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        //Update main selection preference
        Saving.setData("skin", "0");
        //Turn off buy button for any pending colour choice
        HideBuyButton();
        //Reset Model, arrows, etc
        SetupSelection();
        //Jump to Sledge Skin option
        ShowSledge();
    }

    public void SelectAnimal()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        //Update main selection preference
        Saving.setData("skin", "1");
        //Turn off buy button for any pending colour choice
        HideBuyButton();
        //Reset Model, arrows, etc
        SetupSelection();
        //Jump to Animal Skin option
        ShowAnimal();
    }


    // ===== Change Selection Type =====
    public void ChangeType(bool direction)
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        //Turn off Buy button
        HideBuyButton();

        //
        // ===== Update type based on button input =====
        //
        if (direction)
        {
            skinData[0]++;
            if(skinData[0] >= skinTypeMax)
            {
                skinData[0] = 0;
            }
        }
        else
        {
            skinData[0]--;
            if(skinData[0] < 0)
            {
                skinData[0] = skinTypeMax - 1;
            }
        }

        //
        // ===== Retrieve locked skin info =====
        //
        d_updateSkinStat();

        //
        // ===== If all locked =====
        //
        if (tempSelection == new string('0', tempSelection.Length))
        {
            //Update Color Selections missing
            for (int a = 0; a < but_colors.Length; a++)
            {
                but_colors[a].interactable = false;
                anim_butColors[a].SetTrigger("Disabled");
                anim_butColors[a].SetBool("active", false);
                anim_butColors[a].SetBool("locked", false);
            }

            //Hide Model to Front
            if (skinHidden == false)
            {
                d_hideSkin();
                skinHidden = true;
            }

            //Turn off start button for no skin support
            MenuPlayer.Instance.DisableStartButton();

            if (isSledge)
            {
                LockSprites.spr[0].enabled = true;
                IconInfo.Instance.ShowInfoNoSledges();
            }
            else
            {
                LockSprites.spr[1].enabled = true;
                IconInfo.Instance.ShowInfoNoAnimals();
            }

            //Onesided Interactable arrows
            if (direction)
            {
                but_right.interactable = false;
            }
            else
            {
                but_left.interactable = false;
            }
        }
        else if (tempSelection.Contains("2"))
        {
            //Update Skin Selection from saving
            PrepareSelSkin();
            UpdateSkin();
            UpdateSelectedSprite();

            SetSelType();
            SetupSelection();
        }
        else
        {
            UpdateSkin();

            if (skinHidden == true)
            {
                LockSprites.spr[0].enabled = false;
                LockSprites.spr[1].enabled = false;
                IconInfo.Instance.HideTopInfo();

                //Interactable Arrows
                but_left.interactable = true;
                but_right.interactable = true;
            }
            else
            {
                d_hideSkin();
                skinHidden = true;
            }

            //Turn off start button while skin is not owned
            MenuPlayer.Instance.DisableStartButton();
        }
        if (isSledge == false)
        {
            PlayerSprite.Instance.UpdatePlayerSpr();
        }
    }

    // ===== Change Selection Color =====
    public void ChangeColor(int id)
    {
        AudioManager.Instance.PlayUI(2);
        //Turn off Buy button
        HideBuyButton();

        d_updateSkinStat();
        //
        // ===== Update Color based on button input =====
        //
        skinData[1] = id;

        if (tempSelection.Substring(id, 1) == "2")
        {
            SetSelSkin();
        }
        else
        {
            UpdatePrice();
            but_buy.interactable = true;
            MenuPlayer.Instance.DisableStartButton();
        }

        UpdateSkin();
        UpdateSelectedSprite();
        UpdateSelectedMesh();

        if (skinHidden == true)
        {
            skinHidden = false;
            d_unhideSkin();
        }
    }

    // ===== Buy the Color =====
    public void BuyColor()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        
        if(isSledge)
            MenuPlayerUpdate.Instance.Show(1);
        else
            MenuPlayerUpdate.Instance.Show(2);
    }

    public void BuyColorSuccess()
    {
        //save pref
        SetSelType();
        SetSelSkin();
        //update
        UpdateSkin();
        UpdateSelectedSprite();
        UpdateSelectedMesh();

        HideBuyButton();
    }

    private void  HideBuyButton()
    {
        if (but_buy.interactable == true)
        {
            but_buy.interactable = false;
        }
        MenuPlayer.Instance.EnableStartButton();
    }
}
