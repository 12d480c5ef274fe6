// The host's part for the start-up scene: its objects, made as Unity's scene load makes them, since
// the engine's scene files are not part of the project. The root "DontDestroy" holds Saving,
// GameInfo, ChestReward, the persistent managers, the UI and QualityCheck, and lives through every
// later scene load; "StartupScene" beside it runs the launch.
using System;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Build must run before Panel or the Gems, Gifts and Stars arrays are read, since all of them
    /// stay null until then. Each call to Build makes new arrays and replaces the old ones.
    /// </summary>
    public static class Startup
    {
        /// <summary>
        /// The key under which Register hands Build to the host.
        /// </summary>
        public const string Scene = "startup";

        /// <summary>
        /// The number of travel levels. GameInfo is given Levels + 1 level screens, so 50 gives 51.
        /// The travel menu gets one Animator per level, named Level1 to Level50.
        /// </summary>
        private const int Levels = 50;
        /// <summary>
        /// The number of cup buttons, named Cup1 to Cup9. Each cup's Preview gets numbers 1 to 9
        /// with isCup set to true.
        /// </summary>
        private const int Cups = 9;
        /// <summary>
        /// Sets the length of every per-sledge array handed to PlayerSkin: positions, meshes, break
        /// prefabs and sprites.
        /// </summary>
        private const int Sledges = 12;
        private const int Animals = 7;
        /// <summary>
        /// The number of colour buttons in MenuPlayerSkin. It is also the inner length of every
        /// sledge and animal skin array, so skin index s runs from 0 to 6 in all of them.
        /// </summary>
        private const int Skins = 7;
        /// <summary>
        /// The number of positions each sledge gets in sledgePos.
        /// </summary>
        private const int SledgePoints = 14;

        /// <summary>
        /// Gem prices of the six gift packs (shopPrices c0..c5), as the not-enough-gifts panel shows
        /// them.
        /// </summary>
        private static int[] giftPackPrices = { 100, 200, 500, 1000, 2000, 5000 };

        /// <summary>
        /// Indexed by (int)UIManager.id and filled in Build. The array's size is the number of enum
        /// values, so the ids must run from 0 to n-1 with no gaps. An id whose value is at or above
        /// the count would fall outside the array.
        /// </summary>
        private static GameObject[] panels;

        /// <summary>
        /// The currency labels, indexed by CoinsManager.gemsID, giftsID and starsID. The in-level gift
        /// label (giftsID.ingame) belongs to the level, so that slot stays empty.
        /// </summary>
        public static GemsUI[] Gems;
        /// <summary>
        /// Like Gems, these are filled slot by slot in BuildMenus, BuildPlayer and BuildInGame. Any
        /// id that none of them assigns stays null.
        /// </summary>
        public static GiftsUI[] Gifts;
        public static StarsUI[] Stars;

        /// <summary>
        /// Only hands the builder to the host. No objects exist until Build is called.
        /// </summary>
        public static void Register()
        {
            Host.RegisterScene(Scene, Build);
        }

        /// <summary>
        /// The visual object of a UIManager panel.
        /// </summary>
        public static GameObject Panel(UIManager.id id)
        {
            // Throws if Build has not run yet, because panels is still null.
            return panels[(int)id];
        }

        public static void Build()
        {
            // Everything under this root lives through later scene loads. StartupScene at the end
            // is made without a parent, so it sits beside the root and not inside it.
            GameObject root = Host.Create("DontDestroy");
            Host.Add<DontDestroy>(root);
            Host.Add<Saving>(Host.Create("Saving", root));
            Host.Add<GameInfo>(Host.Create("GameInfo", root),
                ("gameLvlScreens", Levels + 1), ("gameCupScreens", Cups), ("gameTypes", 4), ("stars", 1));
            Host.Add<ChestReward>(Host.Create("ChestReward", root));
            GameObject managers = Host.Create("Managers", root);
            GameObject ui = Host.Create("UI", root);

            // The three arrays are sized from the enum counts. They must exist before the Build*
            // calls below, which write counters into them by id, and before CoinsManager is given
            // them.
            Gems = new GemsUI[Enum.GetValues(typeof(CoinsManager.gemsID)).Length];
            Gifts = new GiftsUI[Enum.GetValues(typeof(CoinsManager.giftsID)).Length];
            Stars = new StarsUI[Enum.GetValues(typeof(CoinsManager.starsID)).Length];

            GameObject panelRoot = Host.Create("Panels", ui);
            // One empty object per UIManager id, named after the id's text, under UI/Panels.
            // Panel(id) returns it later.
            panels = new GameObject[Enum.GetValues(typeof(UIManager.id)).Length];
            foreach (UIManager.id id in Enum.GetValues(typeof(UIManager.id)))
            {
                panels[(int)id] = Host.Create(id.ToString(), panelRoot);
            }

            // These four calls only add objects under ui and fill Gems, Gifts and Stars. They must
            // run after the arrays are created and before CoinsManager takes them.
            BuildMenus(ui);
            BuildShop(ui);
            BuildPlayer(ui);
            BuildInGame(ui);

            // The persistent managers.
            Host.Add<UIManager>(Host.Create("UIManager", managers), ("panels", panels));
            Host.Add<ScenesManager>(Host.Create("ScenesManager", managers));
            Host.Add<MusicManager>(Host.Create("MusicManager", managers),
                ("clips", new[] { new AudioClip { name = "menu" }, new AudioClip { name = "game" } }),
                ("clip_train", new AudioClip { name = "training" }));
            // The audio template gets a disabled, looping AudioSource and a SoundObject before
            // AudioManager is given it.
            GameObject audioObject = Host.Prefab("AudioObject");
            AudioSource loop = audioObject.AddComponent<AudioSource>();
            loop.enabled = false;
            loop.loop = true;
            audioObject.AddComponent<SoundObject>();
            Host.Add<AudioManager>(Host.Create("AudioManager", managers), ("AudioObject", audioObject), ("snd_places", 4),
                ("clips_ui", 3), ("clips_buy", 9), ("clips_equip", 5), ("clips_generic", 3), ("clips_item", 15),
                ("clips_nature", 1), ("clips_specific", 3), ("clips_voice", 3), ("clips_break", 2));
            GameObject camera = Host.Create("Camera", managers);
            // Camera.main only returns an enabled camera with this tag. Without the tag it gives
            // null.
            camera.tag = "MainCamera";
            Host.Add<CameraManager>(Host.Create("CameraManager", managers), ("cam", camera.AddComponent<Camera>()),
                ("anim_camera", camera.AddComponent<Animator>()), ("anim_messages", 9));
            Host.Add<ControlManager>(Host.Create("ControlManager", managers));
            Host.Add<Localization>(Host.Create("Localization", managers));
            // By this point the three arrays hold every counter the Build* methods made. The slots
            // no method fills are null.
            Host.Add<CoinsManager>(Host.Create("CoinsManager", managers),
                ("ui_gems", Gems), ("ui_gifts", Gifts), ("ui_stars", Stars));
            Host.Add<LivesManager>(Host.Create("LivesManager", managers), ("spr_lives", 2));
            GameObject breaks = Host.Create("ObjBreakManager", managers);
            // Four debris emitters, Debris0 to Debris3, under ObjBreakManager. Each has a
            // ParticleSystemRenderer beside it.
            ParticleSystem[] debris = new ParticleSystem[4];
            for (int i = 0; i < debris.Length; i++)
            {
                GameObject piece = Host.Create("Debris" + i, breaks);
                debris[i] = piece.AddComponent<ParticleSystem>();
                piece.AddComponent<ParticleSystemRenderer>();
            }
            Host.Add<ObjBreakManager>(breaks, ("debris", debris));
            Host.Add<ServiceManager>(Host.Create("ServiceManager", managers));
            Host.Add<AdsManager>(Host.Create("AdsManager", managers));
            Host.Add<IAPManager>(Host.Create("IAPManager", managers));
            Host.Add<AchieveManager>(Host.Create("AchieveManager", managers));

            // QualityCheck is placed under the root, not under Managers, and its component starts
            // disabled.
            Host.Add<QualityCheck>(Host.Create("QualityCheck", root)).enabled = false;

            GameObject startup = Host.Create("StartupScene");
            // The Logo image is StartupScene's only child object.
            Host.Add<StartupScene>(startup, ("img_gameLogo", Host.Create("Logo", startup).AddComponent<Image>()));
        }

        private static void BuildMenus(GameObject ui)
        {
            GameObject menu = Host.Create("Menu", ui);
            Host.Add<Menu>(menu, ("menuButtons", 3));
            // Each counter is an Animator object with a "Text" child, and the currency script sits
            // beside the Animator. It goes into the slot for its menu id.
            Gems[(int)CoinsManager.gemsID.menu] = Counter<GemsUI>("Gems", menu);
            Gifts[(int)CoinsManager.giftsID.menu] = Counter<GiftsUI>("Gifts", menu);
            Stars[(int)CoinsManager.starsID.menu] = Counter<StarsUI>("Stars", menu);

            Host.Add<MenuAgreement>(Host.Create("MenuAgreement", ui), ("img_agreeYes", 4), ("img_agreeNo", 4));
            GameObject settings = Host.Create("MenuSettings", ui);
            Host.Add<MenuSettings>(settings,
                ("GameServiceSprites", 1), ("GameServiceStatus", Label<LangText>("Status", settings)));
            Host.Add<MenuRateApp>(Host.Create("MenuRateApp", ui));
            Host.Add<MenuDayReward>(Host.Create("MenuDayReward", ui), ("anims", 7), ("textDays", 7));

            GameObject help = Host.Create("MenuHelp", ui);
            help.AddComponent<Animator>();
            // Makes Help1 and Help2, each with its own Animator, under MenuHelp. MenuHelp also has
            // one itself.
            for (int i = 1; i <= 2; i++)
            {
                Host.Create("Help" + i, help).AddComponent<Animator>();
            }
            Host.Add<MenuHelp>(help);

            GameObject icons = Host.Create("IconInfo", ui);
            Host.Add<IconInfo>(icons,
                ("buttons", new[] { AnimatedButton("Travel", icons), AnimatedButton("Cups", icons), AnimatedButton("Gifts", icons) }),
                ("anims_info", 3),
                ("anims_i_menuTop", Anim("MenuTopInfo", icons)),
                ("but_details", AnimatedButton("Details", icons)),
                ("but_skins", AnimatedButton("Skins", icons)),
                ("but_skinSledge", AnimatedButton("SkinSledge", icons)),
                ("but_skinAnimal", AnimatedButton("SkinAnimal", icons)),
                ("anim_i_top", Anim("TopInfo", icons)),
                ("anim_i_bottom", Anim("BottomInfo", icons)));

            GameObject travel = Host.Create("MenuTravel", ui);
            Animator[] levels = new Animator[Levels];
            // The array is 0-based but names and previews are 1-based: levels[0] is "Level1" and
            // its Preview gets lvl 1. Each level carries Price, Preview, Stars, Name and Action
            // children.
            for (int i = 0; i < Levels; i++)
            {
                levels[i] = Anim("Level" + (i + 1), travel);
                GameObject level = levels[i].gameObject;
                Label<PriceGifts>("Price", level);
                Preview("Preview", level, i + 1, false);
                Label<LvlStarsTotal>("Stars", level);
                Label<LvlName>("Name", level);
                Label<LangText>("Action", level);
            }
            GameObject highlight = Host.Create("Highlight", travel);
            // The highlight gets an Animator and a CupTasksIcon. Only the CupTasksIcon is handed
            // to MenuTravel.
            highlight.AddComponent<Animator>();
            Host.Add<MenuTravel>(travel, ("anim_lvls", levels), ("highlight", highlight.AddComponent<CupTasksIcon>()));

            GameObject ticket = Host.Create("MenuTravelTicket", ui);
            Host.Add<MenuTravelTicket>(ticket, ("levelPrice", Label<PriceGifts>("Price", ticket)));

            GameObject travelLevel = Host.Create("MenuTravelLevel", ui);
            Button[] difficult = { AnimatedButton("Easy", travelLevel), AnimatedButton("Normal", travelLevel), AnimatedButton("Hard", travelLevel) };
            Host.Add<MenuTravelLevel>(travelLevel, ("difficult", difficult), ("but_continue", AnimatedButton("Continue", travelLevel)));

            GameObject travelChests = Host.Create("MenuTravelChests", ui);
            LangText[] actions = new LangText[3];
            TextMeshProUGUI[] times = new TextMeshProUGUI[3];
            // Chest i gets a Timer with finishID i, for i from 0 to 2. Label adds the
            // TextMeshProUGUI before the Timer on the same object, so GetComponent finds that text
            // for times[i].
            for (int i = 0; i < 3; i++)
            {
                GameObject chest = AnimatedButton("Chest" + i, travelChests).gameObject;
                actions[i] = Label<LangText>("Action", chest);
                Timer timer = Label<Timer>("Timer", chest);
                Host.Set(timer, "finishID", i);
                times[i] = timer.GetComponent<TextMeshProUGUI>();
            }
            Host.Add<MenuTravelChests>(travelChests, ("text_action", actions), ("text_time", times));

            GameObject cups = Host.Create("MenuCups", ui);
            Animator[] cupButtons = new Animator[Cups];
            // Each cup button gets a Task label with CupTasksStat, a TaskIcon with an Animator and
            // a CupTasksIcon, a cup Preview numbered i + 1, and a Name.
            for (int i = 0; i < Cups; i++)
            {
                cupButtons[i] = Host.Create("Cup" + (i + 1), cups).AddComponent<Animator>();
                GameObject cup = cupButtons[i].gameObject;
                Label<LangText>("Task", cup).gameObject.AddComponent<CupTasksStat>();
                GameObject taskIcon = Host.Create("TaskIcon", cup);
                taskIcon.AddComponent<Animator>();
                taskIcon.AddComponent<CupTasksIcon>();
                Preview("Preview", cup, i + 1, true);
                Label<LvlName>("Name", cup);
            }
            // Label<LangText> leaves a TextMeshProUGUI and a LangText on TaskTimer, and the Timer
            // is added beside them. So this one object holds the text, the LangText and the Timer
            // with finishMessage "UnlockNewTask".
            Timer taskTimer = Label<LangText>("TaskTimer", cups).gameObject.AddComponent<Timer>();
            Host.Set(taskTimer, "finishMessage", "UnlockNewTask");
            Host.Add<MenuCups>(cups, ("anim_cups", cupButtons));

            Host.Add<MenuCupLevel>(Host.Create("MenuCupLevel", ui));

            GameObject chestInfo = Host.Create("MenuChest", ui);
            Host.Add<MenuChest>(chestInfo, ("text_val", 4), ("text_chance", 3),
                ("price_gems", Label<PriceGems>("Price", chestInfo)), ("timer", Label<Timer>("Timer", chestInfo)));

            GameObject chestOpen = Host.Create("MenuChestOpen", ui);
            Animator[] items = new Animator[8];
            // Eight item Animators, Item0 to Item7, each with a "Text" child.
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = Anim("Item" + i, chestOpen);
            }
            Host.Add<MenuChestOpen>(chestOpen, ("anim_items", items), ("img_items", 4));
        }

        private static void BuildShop(GameObject ui)
        {
            GameObject shop = Host.Create("MenuShop", ui);
            GameObject[] offers = new GameObject[4];
            for (int i = 0; i < offers.Length; i++)
            {
                offers[i] = Host.Create("Vip" + i, shop);
            }
            Button[] lives = { AnimatedButton("Lives0", shop), AnimatedButton("Lives1", shop), AnimatedButton("Lives2", shop) };
            Button doubleGifts = AnimatedButton("Double", shop);
            // Gems0 to Gems5 get real-money prices with priceID 0 to 5. Gifts0 to Gifts5 get gem
            // prices, which have no set price here.
            for (int i = 0; i < 6; i++)
            {
                RealPrice(Host.Create("Gems" + i, shop), i);
                Label<PriceGems>("Price", Host.Create("Gifts" + i, shop));
            }
            // The real-money price ids run in a fixed order: gem packs 0 to 5, lives 6 to 8,
            // double gifts 9, then Vip0 to Vip2 as 10 to 12. Vip3 gets no price label.
            for (int i = 0; i < lives.Length; i++)
            {
                RealPrice(lives[i].gameObject, 6 + i);
            }
            RealPrice(doubleGifts.gameObject, 9);
            for (int i = 0; i < 3; i++)
            {
                RealPrice(offers[i], 10 + i);
            }
            Host.Add<MenuShop>(shop, ("vip_offers", offers), ("but_lives", lives), ("but_2x", doubleGifts));

            GameObject shopChests = Host.Create("MenuShopChests", ui);
            GameObject free = AnimatedButton("Free", shopChests).gameObject;
            AnimatedButton("Rare", shopChests);
            AnimatedButton("Epic", shopChests);
            Host.Add<MenuShopChests>(shopChests,
                ("text_action", Label<LangText>("Action", free)),
                ("text_time", Label<Timer>("Timer", free).GetComponent<TextMeshProUGUI>()));

            GameObject shopGifts = Host.Create("MenuShopGifts", ui);
            Host.Add<MenuShopGifts>(shopGifts, ("price_gems", Label<PriceGems>("Price", shopGifts)));

            GameObject noGems = Host.Create("MenuShopNoGems", ui);
            GameObject[] gemPacks = new GameObject[6];
            // The not-enough-gems panel reuses price ids 0 to 5, so Gems i here shows the same
            // price as Gems i in the shop.
            for (int i = 0; i < gemPacks.Length; i++)
            {
                gemPacks[i] = Host.Create("Gems" + i, noGems);
                RealPrice(gemPacks[i], i);
            }
            Host.Add<MenuShopNoGems>(noGems, ("gems", gemPacks));

            GameObject noGifts = Host.Create("MenuShopNoGifts", ui);
            // The number of packs follows giftPackPrices. Pack i's Price gets FullPrice
            // giftPackPrices[i], so Gifts3 gets 1000.
            GameObject[] giftPacks = new GameObject[giftPackPrices.Length];
            for (int i = 0; i < giftPacks.Length; i++)
            {
                giftPacks[i] = Host.Create("Gifts" + i, noGifts);
                Host.Set(Label<PriceGems>("Price", giftPacks[i]), "FullPrice", giftPackPrices[i]);
            }
            Host.Add<MenuShopNoGifts>(noGifts, ("gifts", giftPacks));
        }

        private static void BuildPlayer(GameObject ui)
        {
            GameObject player = Host.Create("MenuPlayer", ui);
            Host.Add<MenuPlayer>(player);
            Gifts[(int)CoinsManager.giftsID.menuPlayer] = Counter<GiftsUI>("Gifts", player);
            Stars[(int)CoinsManager.starsID.menuPlayer] = Counter<StarsUI>("Stars", player);

            GameObject equip = Host.Create("MenuPlayerEquip", ui);
            equip.AddComponent<Animator>();
            // Ten equipment items, Item0 to Item9. Each has an Animator, Details, State and Level
            // texts, an Icon with EquipSprite, and an Image child whose sprite is set. EquipItem
            // is added last.
            for (int i = 0; i < 10; i++)
            {
                Button item = Host.Create("Item" + i, equip).AddComponent<Button>();
                item.gameObject.AddComponent<Animator>();
                Label<TextMeshProUGUI>("Details", item.gameObject);
                Label<TextMeshProUGUI>("State", item.gameObject);
                Label<TextMeshProUGUI>("Level", item.gameObject);
                GameObject icon = Host.Create("Icon", item.gameObject);
                icon.AddComponent<EquipSprite>();
                Host.Create("Image", icon).AddComponent<Image>().sprite = new Sprite();
                item.gameObject.AddComponent<EquipItem>();
            }
            Button improve = AnimatedButton("Improve", equip);
            Label<PriceGifts>("Price", improve.gameObject);
            Animator info = Host.Create("Info", equip).AddComponent<Animator>();
            Label<TextMeshProUGUI>("Name", info.gameObject);
            Label<TextMeshProUGUI>("Desc", info.gameObject);
            Label<TextMeshProUGUI>("Spec", info.gameObject);
            Button[] equipped = new Button[4];
            Image[] equippedIcons = new Image[4];
            MenuPlayerEquip.textEquippedID equippedTexts = new MenuPlayerEquip.textEquippedID();
            equippedTexts.butID = new MenuPlayerEquip.textEquipData[equipped.Length];
            // Each equipped slot i gets an Icon image and a two-text array in butID[i], with Level
            // at index 0 and Details at index 1.
            for (int i = 0; i < equipped.Length; i++)
            {
                equipped[i] = AnimatedButton("Equipped" + i, equip);
                equippedIcons[i] = Host.Create("Icon", equipped[i].gameObject).AddComponent<Image>();
                equippedTexts.butID[i].text = new[]
                {
                    Label<TextMeshProUGUI>("Level", equipped[i].gameObject),
                    Label<TextMeshProUGUI>("Details", equipped[i].gameObject),
                };
            }
            Host.Add<MenuPlayerEquip>(equip, ("but_improve", improve), ("anim_equipInfo", info),
                ("but_equipped", equipped), ("img_butEquip", equippedIcons), ("text_equippedData", equippedTexts));

            GameObject skin = Host.Create("MenuPlayerSkin", ui);
            skin.AddComponent<Animator>();
            Button buy = AnimatedButton("Buy", skin);
            Label<PriceGifts>("Price", buy.gameObject);
            Button[] colors = new Button[Skins];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = AnimatedButton("Color" + i, skin);
            }
            Host.Add<MenuPlayerSkin>(skin, ("but_buy", buy), ("but_colors", colors), ("img_colors", Skins));

            GameObject update = Host.Create("MenuPlayerUpdate", ui);
            Host.Add<MenuPlayerUpdate>(update, ("price", Label<PriceGifts>("Price", update)));

            PlayerSkin.Item[] sledgePos = new PlayerSkin.Item[Sledges];
            PlayerSkin.playerSledge[] sledges = new PlayerSkin.playerSledge[Sledges];
            PlayerSkin.playerSkinsBreak[] breaks = new PlayerSkin.playerSkinsBreak[Sledges];
            PlayerSkin.spriteSledge[] sledgeSprites = new PlayerSkin.spriteSledge[Sledges];
            // For each sledge i: 14 positions, plus one mesh, one break prefab and one sprite per
            // skin s. The prefab names join both indices, so sledge 3, skin 2 is "SledgeBreak3_2".
            for (int i = 0; i < Sledges; i++)
            {
                sledgePos[i].pos = new Vector3[SledgePoints];
                sledges[i].skin = new Mesh[Skins];
                breaks[i].skin = new GameObject[Skins];
                sledgeSprites[i].spr = new Sprite[Skins];
                for (int s = 0; s < Skins; s++)
                {
                    sledges[i].skin[s] = new Mesh();
                    breaks[i].skin[s] = Host.Prefab("SledgeBreak" + i + "_" + s);
                    sledgeSprites[i].spr[s] = new Sprite();
                }
            }
            PlayerSkin.playerAnimal[] animals = new PlayerSkin.playerAnimal[Animals];
            PlayerSkin.spriteAnimal[] animalSprites = new PlayerSkin.spriteAnimal[Animals];
            // Each animal skin is a prefab named "Animal" + i + "_" + s with an Animator added,
            // paired with a new sprite.
            for (int i = 0; i < Animals; i++)
            {
                animals[i].skin = new GameObject[Skins];
                animalSprites[i].spr = new Sprite[Skins];
                for (int s = 0; s < Skins; s++)
                {
                    animals[i].skin[s] = Host.Prefab("Animal" + i + "_" + s);
                    animals[i].skin[s].AddComponent<Animator>();
                    animalSprites[i].spr[s] = new Sprite();
                }
            }
            // The skin arrays reach PlayerSkin inside playerSkins and playerSprites, sledges
            // beside animals, each indexed by item and then by skin.
            Host.Add<PlayerSkin>(Host.Create("PlayerSkin", ui),
                ("sledgePos", sledgePos),
                ("playerSkin", new PlayerSkin.playerSkins { sledges = sledges, animals = animals }),
                ("playerSkinBreak", breaks),
                ("playerSprite", new PlayerSkin.playerSprites { sledge = sledgeSprites, animal = animalSprites }));

            GameObject portraits = Host.Create("PlayerSprite", ui);
            Host.Add<PlayerSprite>(portraits, ("playerSprites", Animals));
            // The portrait object holds both an Image and a PlayerImage under PlayerSprite.
            GameObject portrait = Host.Create("Portrait", portraits);
            portrait.AddComponent<Image>();
            portrait.AddComponent<PlayerImage>();

            Host.Add<QualitySprite>(Host.Create("QualitySprite", ui), ("sprites", 3));
        }

        private static void BuildInGame(GameObject ui)
        {
            GameObject lobby = Host.Create("GameLobby", ui);
            Host.Add<GameLobby>(lobby, ("but_begin", AnimatedButton("Begin", lobby)));
            GameObject hearts = Host.Create("Lives", lobby);
            // Six heart images, Live0 to Live5, are made under Lives before LivesUI_lobby is added
            // to it.
            for (int i = 0; i < 6; i++)
            {
                Host.Create("Live" + i, hearts).AddComponent<Image>();
            }
            hearts.AddComponent<LivesUI_lobby>();
            Gifts[(int)CoinsManager.giftsID.ingameLobby] = Counter<GiftsUI>("Gifts", lobby);

            GameObject pause = Host.Create("GamePause", ui);
            // Each pause checkbox is an object with an Image and a CheckboxToggle, made by Toggle.
            Host.Add<GamePause>(pause,
                ("checkboxSoundIngame", Toggle("SoundIngame", pause)),
                ("checkboxMusicIngame", Toggle("MusicIngame", pause)),
                ("checkboxSoundMenu", Toggle("SoundMenu", pause)),
                ("checkboxMusicMenu", Toggle("MusicMenu", pause)));

            GameObject restart = Host.Create("GameRestart", ui);
            Host.Add<GameRestart>(restart);
            // The restart panel's gem counter fills the gemsID.ingameRestart slot.
            Gems[(int)CoinsManager.gemsID.ingameRestart] = Counter<GemsUI>("Gems", restart);

            GameObject results = Host.Create("GameResults", ui);
            Host.Add<GameResults>(results, ("colorGradients", 3));
            Gifts[(int)CoinsManager.giftsID.ingameResults] = Counter<GiftsUI>("Gifts", results);
        }

        /// <summary>
        /// A text object with the given script beside the text, as the scripts that read their own
        /// TextMeshProUGUI expect.
        /// </summary>
        private static T Label<T>(string name, GameObject parent) where T : Component
        {
            // A TextMeshProUGUI is always added first. When T is TextMeshProUGUI or one of its
            // bases, the `as` cast succeeds and no second component is added. Otherwise T is added
            // beside the text: Label<Timer> leaves a text and a Timer on one object.
            GameObject go = Host.Create(name, parent);
            TextMeshProUGUI text = go.AddComponent<TextMeshProUGUI>();
            return text as T ?? go.AddComponent<T>();
        }

        /// <summary>
        /// An animated object with a text below it.
        /// </summary>
        private static Animator Anim(string name, GameObject parent)
        {
            // Every Anim object gets a child named "Text", so buttons and counters built on it
            // each carry one label.
            Animator anim = Host.Create(name, parent).AddComponent<Animator>();
            Label<TextMeshProUGUI>("Text", anim.gameObject);
            return anim;
        }

        /// <summary>
        /// A button with its Animator and a text below it.
        /// </summary>
        private static Button AnimatedButton(string name, GameObject parent)
        {
            // The Button shares the Animator's object, so the button, its Animator and its "Text"
            // child come together.
            return Anim(name, parent).gameObject.AddComponent<Button>();
        }

        private static T Counter<T>(string name, GameObject parent) where T : Component
        {
            // Same shape as AnimatedButton, with the currency script T in place of the Button.
            return Anim(name, parent).gameObject.AddComponent<T>();
        }

        private static CheckboxToggle Toggle(string name, GameObject parent)
        {
            // A bare object with an Image and a CheckboxToggle and no text label.
            GameObject go = Host.Create(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<CheckboxToggle>();
        }

        private static void Preview(string name, GameObject parent, int number, bool isCup)
        {
            // lvl gets the 1-based number and isCup says whether it is a cup or a travel level.
            GameObject go = Host.Create(name, parent);
            go.AddComponent<Image>();
            LvlSprite sprite = go.AddComponent<LvlSprite>();
            Host.Set(sprite, "lvl", number);
            Host.Set(sprite, "isCup", isCup);
        }

        private static void RealPrice(GameObject parent, int priceID)
        {
            // The Price child carries a text and a PriceReal whose priceID picks the real-money
            // price.
            Host.Set(Label<PriceReal>("Price", parent), "priceID", priceID);
        }
    }
}
