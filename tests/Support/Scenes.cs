// The host's part for the menu scene and the level scenes: their objects, made as Unity's scene
// load makes them, since the engine's scene files are not part of the project. Only what is not
// persistent is here; the start-up scene's "DontDestroy" root (Example.Startup) holds the rest.
// One level builder serves every level: the run state in Saving decides the mode at run time, so
// each level holds the objects of every mode.
using Cinemachine;
using Stubs;
using TMPro;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Level scenes are named with two digits, from "lvl_01" to "lvl_50"; for example 7 gives
    /// "lvl_07".
    /// </summary>
    private const int Levels = 50;
    /// <summary>
    /// Cup scenes have no zero padding: "cup_1" to "cup_9".
    /// </summary>
    private const int Cups = 9;
    /// <summary>
    /// The number of sledge parts; it sizes both equipment arrays and the ability meter's per-part
    /// sprites.
    /// </summary>
    private const int Parts = 10;
    /// <summary>
    /// Only the first ten of the fourteen mount points get a part, so points 10 to 13 stay empty.
    /// </summary>
    private const int SledgePoints = 14;
    /// <summary>
    /// Each mode gets one group per difficulty, named Difficult1 to Difficult3, and GameInfoStart
    /// receives the same count.
    /// </summary>
    private const int Difficulties = 3;

    /// <summary>
    /// The menu's player preview.
    /// </summary>
    public static PlayerSkinUpdate Preview;

    // The level's objects, set by the last level built.
    public static Checkpoint[] Checkpoints;
    /// <summary>
    /// These are overwritten on every BuildLevel, so after a new level loads they point at that
    /// level's objects.
    /// </summary>
    public static Finish FinishLine;
    public static IngameTypeCheckItem[] Gates;
    public static ItemCoin Coin;
    public static ItemCrystal Crystal;
    public static ItemTime TimeBonus;
    public static ItemSpeed SpeedBoost;
    public static ItemEnergy Energy;
    public static ItemBoom Bomb;
    /// <summary>
    /// Spawns the cup ticket (an ItemCupTicket below one of its spots) 1 s after the start when
    /// info "cupTick" is "1".
    /// </summary>
    public static IngameCupsShow CupTicketSpots;
    public static TrapIce IceTrap;
    public static BreakScript Breakable;
    public static DynamicMove Boulder;
    public static FallObj FallingTree;
    /// <summary>
    /// Ground has no tag; the other three carry "ground_near", "ground_ice" and "ground_warning",
    /// set by Tagged.
    /// </summary>
    public static Collider Ground, GroundNear, GroundIce, GroundWarning;

    /// <summary>
    /// The level's player, the copy of IngameFlow's prefab made when the level wakes.
    /// </summary>
    public static GameObject Player
    {
        // Read through PlayerFlow.Instance, so it needs a level whose player has already been
        // spawned.
        get { return PlayerFlow.Instance.gameObject; }
    }

    /// <summary>
    /// The collider tagged "Player" that items, gates and traps compare.
    /// </summary>
    public static Collider PlayerCollider
    {
        get { return Player.GetComponent<Collider>(); }
    }

    /// <summary>
    /// The magnet's sphere tagged "PlayerMagnit", under part 5 (PlayerActiv0), live when equipped.
    /// </summary>
    public static SphereCollider MagnetCollider
    {
        // The search includes inactive objects because parts stay inactive until they are
        // equipped.
        get { return PlayerSkinUpdate.Instance.equip_objects[5].obj[0].GetComponentInChildren<SphereCollider>(true); }
    }

    /// <summary>
    /// The player runs into each object in turn: its OnTriggerEnter with the player's collider.
    /// </summary>
    public static void Touch(params Component[] items)
    {
        foreach (Component item in items)
        {
            // Items are touched in the order they are passed, and each one gets the player's
            // collider as its argument.
            Host.Send(item.gameObject, "OnTriggerEnter", PlayerCollider);
        }
    }

    /// <summary>
    /// Registers "menu_scene", "lvl_training", "lvl_01".."lvl_50" (the level list's 50 entries) and
    /// "cup_1".."cup_9".
    /// </summary>
    public static void Register()
    {
        // Each scene name maps to a builder that runs when that scene loads.
        Host.RegisterScene("menu_scene", BuildMenu);
        Host.RegisterScene("lvl_training", () => BuildLevel(false, true));
        for (int i = 1; i <= Levels; i++)
        {
            // The lambda does not use i, so every numbered level builds the same objects.
            Host.RegisterScene("lvl_" + i.ToString("00"), () => BuildLevel(false, false));
        }
        for (int i = 1; i <= Cups; i++)
        {
            // Cup scenes differ from the plain levels only by the cup flag, which adds the trap
            // group.
            Host.RegisterScene("cup_" + i, () => BuildLevel(true, false));
        }
    }

    /// <summary>
    /// The 3-D menu world: the player preview, the ability sprites that the chest opening shows for
    /// parts, and the two lock sprites of the skin picker (sledge, animal).
    /// </summary>
    public static void BuildMenu()
    {
        GameObject world = Host.Create("MenuWorld");
        GameObject player = Host.Create("Player", world);
        // The menu player only gets the skin; unlike PlayerPrefab, it has no PlayerFlow and no
        // abilities.
        Preview = SkinUpdate(player);
        AbilityMeter(world);
        GameObject locks = Host.Create("Locks", world);
        Host.Create("LockSledge", locks).AddComponent<SpriteRenderer>().enabled = false;
        Host.Create("LockAnimal", locks).AddComponent<SpriteRenderer>().enabled = false;
        // LockSprites is added after its two children exist, so both are there when the component
        // wakes.
        locks.AddComponent<LockSprites>();
    }

    /// <summary>
    /// A level. Roots are made in the order their Start must run: IngameType prepares the mode
    /// before IngameFlow begins the run.
    /// </summary>
    public static void BuildLevel(bool cup, bool training)
    {
        // One particle prefab is shared by the boulder (twice), the sled, the car, the deer and
        // the helicopter.
        GameObject particle = Host.Prefab("Particle");
        particle.AddComponent<ParticleSystem>();

        GameObject hud = Host.Create("CameraUI");
        // Each HUD panel is an Animator child of CameraUI, made first and then handed to CameraUI
        // by field name at the end.
        Animator lives = Anim("Lives", hud);
        Host.Add<LivesUI>(lives.gameObject, ("anim", lives));
        Animator gifts = Anim("Gifts", hud);
        Host.Create("Text", gifts.gameObject).AddComponent<TextMeshPro>();
        Host.Add<GiftsUI_ingame>(gifts.gameObject, ("anim", gifts)).enabled = false;
        Animator ability = AbilityMeter(hud);
        Animator pause = Anim("Pause", hud);
        pause.gameObject.AddComponent<PauseUI>();
        Animator time = Anim("Time", hud);
        TextMeshPro timeText = Host.Create("Text", time.gameObject).AddComponent<TextMeshPro>();
        Animator task = Anim("Task", hud);
        task.gameObject.AddComponent<TaskUI>();
        Anim("Control", hud).gameObject.AddComponent<ControlUI>();
        GameObject info = Anim("GameInfoStart", hud).gameObject;
        Host.Add<GameInfoStart>(info, ("difficulty", Difficulties));
        Host.Add<IngameTypeCrystalUI>(Host.Create("Crystals", hud)).enabled = false;
        // Each pair names a field of CameraUI and the value it receives.
        Host.Add<CameraUI>(hud, ("health_ui", lives), ("gifts_ui", gifts), ("ability_ui", ability),
            ("pause_ui", pause), ("time_ui", time), ("task_ui", task));

        GameObject type = Host.Create("IngameType");
        GameObject arrow = Host.Create("Arrow", type);
        arrow.AddComponent<MeshRenderer>();
        arrow.AddComponent<IngameTypeCheckArrow>();
        // There are four modes: Type1 holds the timer, Type2 the gates and the cup path, Type3 the
        // crystals, and Type0 only its difficulty groups.
        GameObject[] types = new GameObject[4];
        for (int t = 0; t < types.Length; t++)
        {
            types[t] = Host.Create("Type" + t, type);
            Difficults[] difficults = new Difficults[Difficulties];
            for (int d = 0; d < Difficulties; d++)
            {
                GameObject objects = Host.Create("Difficult" + (d + 1), types[t]);
                Break("Obstacle", objects);
                // Each difficulty group starts inactive and holds one breakable obstacle.
                objects.SetActive(false);
                difficults[d] = Host.Add<Difficults>(objects);
            }
            Host.Add<Types>(types[t], ("difficults", difficults));
        }
        Host.Add<IngameTypeTime>(types[1], ("text_time", timeText), ("anim", time));
        // Gates holds only Type2's three gates, not the two per path made below.
        Gates = new IngameTypeCheckItem[3];
        for (int i = 0; i < Gates.Length; i++)
        {
            Gates[i] = Gate("Gate" + i, types[2]);
        }
        GameObject paths = Host.Create("CupPaths", type);
        IngameTypeCheckCup[] segments = new IngameTypeCheckCup[2];
        for (int i = 0; i < segments.Length; i++)
        {
            GameObject segment = Host.Create("Path" + i, paths);
            Gate("Gate0", segment);
            Gate("Gate1", segment);
            segments[i] = segment.AddComponent<IngameTypeCheckCup>();
        }
        foreach (IngameTypeCheckCup segment in segments)
        {
            // Both paths list both paths for every difficulty, so the next-cup chain always stays
            // within these two.
            Host.Fill(segment, ("checkNextCup_low", segments), ("checkNextCup_med", segments), ("checkNextCup_hard", segments));
        }
        // The check starts disabled, and its first cup is path 0.
        Host.Add<IngameTypeCheck>(types[2], ("firstCup", segments[0])).enabled = false;
        ItemCrystal[] crystals = new ItemCrystal[4];
        for (int i = 0; i < crystals.Length; i++)
        {
            crystals[i] = Host.Add<ItemCrystal>(Item("Crystal" + i, types[3], true), ("restore_count", 2));
        }
        // Crystal exposes the first of the four crystals.
        Crystal = crystals[0];
        types[3].AddComponent<IngameTypeCrystal>();
        if (cup)
        {
            // Only cup scenes get the group of ice traps.
            GameObject traps = Host.Create("Traps", type);
            Ice("Trap0", traps);
            Ice("Trap1", traps);
            traps.AddComponent<Traps>();
        }
        // IngameType is added after its whole subtree is built, since AddComponent wakes a
        // component on an active object straight away.
        type.AddComponent<IngameType>();

        GameObject flow = Host.Create("IngameFlow");
        Checkpoints = new Checkpoint[3];
        for (int i = 0; i < Checkpoints.Length; i++)
        {
            // The last one has no particle child, which a checkpoint allows.
            GameObject point = Item("Checkpoint" + i, flow, i < Checkpoints.Length - 1);
            // The checkpoints sit at z = 0, 100 and 200, and the finish at 300, past the last one.
            point.transform.position = new Vector3(0, 0, 100 * i);
            Checkpoints[i] = point.AddComponent<Checkpoint>();
        }
        // The player field receives the prefab, which IngameFlow copies when it wakes.
        Host.Add<IngameFlow>(flow, ("player", PlayerPrefab()));

        FinishLine = Item("Finish", null, true).AddComponent<Finish>();
        FinishLine.transform.position = new Vector3(0, 0, 300);

        GameObject items = Host.Create("Items");
        // Every item has restore_count 2; only the coin and the energy item get a particle child.
        Coin = Host.Add<ItemCoin>(Item("Coin", items, true), ("restore_count", 2));
        TimeBonus = Host.Add<ItemTime>(Item("Time", items, false), ("restore_count", 2));
        SpeedBoost = Host.Add<ItemSpeed>(Item("Speed", items, false), ("restore_count", 2));
        Energy = Host.Add<ItemEnergy>(Item("Energy", items, true), ("restore_count", 2));
        Bomb = Host.Add<ItemBoom>(Item("Bomb", items, false), ("restore_count", 2));
        // All five item scripts start disabled.
        foreach (MonoBehaviour item in new MonoBehaviour[] { Coin, TimeBonus, SpeedBoost, Energy, Bomb })
        {
            item.enabled = false;
        }
        // The ticket prefab has a trigger sphere, a particle child and a disabled ItemCupTicket;
        // IngameCupsShow places copies of it under its two spots.
        GameObject ticket = Host.Prefab("CupTicket");
        ticket.AddComponent<SphereCollider>().isTrigger = true;
        Host.Create("Particle", ticket).AddComponent<ParticleSystem>();
        ticket.AddComponent<ItemCupTicket>().enabled = false;
        GameObject spots = Host.Create("CupTicketSpots");
        Host.Create("Spot0", spots);
        Host.Create("Spot1", spots);
        CupTicketSpots = Host.Add<IngameCupsShow>(spots, ("prefabCupTicket", ticket));

        Ground = Host.Create("Ground").AddComponent<BoxCollider>();
        GroundNear = Tagged("GroundNear", "ground_near");
        GroundIce = Tagged("GroundIce", "ground_ice");
        GroundWarning = Tagged("GroundWarning", "ground_warning");

        // This ice trap and this fence have no parent, so they exist in every mode, unlike the
        // cup-only traps.
        IceTrap = Ice("IceTrap", null);
        Breakable = Break("Fence", null);
        GameObject boulder = Host.Create("Boulder");
        boulder.AddComponent<Rigidbody>().isKinematic = true;
        boulder.AddComponent<SphereCollider>();
        // The boulder gets a trigger sphere and a mesh collider as separate children, next to its
        // own kinematic body.
        Boulder = Host.Add<DynamicMove>(boulder, ("col_trigger", Trigger("Trigger", boulder)),
            ("col_mesh", Host.Create("Mesh", boulder).AddComponent<MeshCollider>()), ("particles", new[] { particle, particle }));
        GameObject tree = Host.Create("FallingTree");
        tree.AddComponent<Animator>();
        FallingTree = Item("Fall", tree, true).AddComponent<FallObj>();

        GameObject sled = Host.Create("MovingSled");
        Trigger("Trigger", sled).gameObject.AddComponent<objectMoveTrigger>();
        Host.Add<objectMove>(sled, ("particle", particle));
        GameObject road = Host.Create("Road");
        road.AddComponent<SplineController>();
        GameObject car = Host.Create("Car", road);
        Trigger("Trigger", car).gameObject.AddComponent<CarMoveTrigger>();
        Trigger("Horn", car).gameObject.AddComponent<CarMoveBip>();
        Host.Add<CarMove>(car, ("particle", particle));
        // The deer trigger is a root, with the deer below it and the Body that holds AnimalMove
        // below the deer.
        GameObject deerTrigger = Trigger("DeerTrigger", null).gameObject;
        GameObject deer = Host.Create("Deer", deerTrigger);
        deer.AddComponent<Animator>();
        deer.AddComponent<SplineInterpolator>();
        GameObject body = Host.Create("Body", deer);
        GameObject view = Host.Create("View", body);
        view.AddComponent<MeshRenderer>();
        view.AddComponent<AnimalMoveVis>();
        Host.Add<AnimalMove>(body, ("particle", particle));
        deerTrigger.AddComponent<AnimalMoveTrigger>();
        GameObject person = Host.Create("Person");
        person.AddComponent<Animator>();
        person.AddComponent<People>();
        Trigger("Trigger", person).gameObject.AddComponent<PeopleTrigger>();
        GameObject helicopter = Host.Create("Helicopter");
        helicopter.AddComponent<Animator>();
        helicopter.AddComponent<MeshRenderer>();
        Host.Add<Helicopter>(helicopter, ("particle", particle));
        GameObject mill = Host.Create("Windmill");
        mill.AddComponent<MeshRenderer>();
        mill.AddComponent<Rotation>();
        Trigger("Child", null).gameObject.AddComponent<ChildVoice>();
        GameObject trees = Host.Create("Trees");
        Host.Create("Spot0", trees);
        Host.Create("Spot1", trees);
        // ObjectInstance receives the Tree prefab and has two empty spots as its children.
        Host.Add<ObjectInstance>(trees, ("prefab", Host.Prefab("Tree")));
        GameObject flag = Host.Create("Flag");
        flag.AddComponent<Animator>();
        GameObject cloth = Host.Create("Cloth", flag);
        cloth.AddComponent<MeshRenderer>();
        cloth.AddComponent<CustomAnimCulling>();
        GameObject smoke = Host.Create("Smoke");
        smoke.AddComponent<ParticleSystem>();
        smoke.AddComponent<CustomParticleCulling>();

        SphereCollider hint = Trigger("AbilityHint", null);
        // The ability hint trigger starts disabled.
        hint.enabled = false;
        hint.gameObject.AddComponent<AbilityInfo>();

        GameObject snapshot = Host.Create("SnapshotCamera");
        snapshot.AddComponent<Camera>();
        Host.Add<Snapshot>(snapshot);
        GameObject flares = Host.Create("Flares");
        flares.AddComponent<ProFlareBatch>();
        flares.AddComponent<FlareObject>();
        Host.Create("Block").AddComponent<BlockObj>();

        if (training)
        {
            GameObject intro = Host.Create("Intro");
            for (int i = 1; i <= 3; i++)
            {
                // The screens are Screen1 to Screen3; child 2 is the third one, which the intro
                // test reads.
                Anim("Screen" + i, intro);
            }
            intro.AddComponent<IntroFlow>();
        }
    }

    /// <summary>
    /// The player as IngameFlow spawns it. The animal's Animator, spawned under "Animal" by
    /// PlayerSkinUpdate.UpdateAnimal, is the first Animator below it, as PlayerFlow expects.
    /// </summary>
    private static GameObject PlayerPrefab()
    {
        GameObject player = Host.Prefab("Player");
        // The "Player" tag and the solid BoxCollider are what triggers in the level compare
        // against.
        player.tag = "Player";
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<BoxCollider>();
        BoxCollider breakTrigger = Host.Create("BreakTrigger", player).AddComponent<BoxCollider>();
        breakTrigger.isTrigger = true;
        Host.Add<PlayerFlow>(player, ("BreakTrigger", breakTrigger), ("sndClips", 2));
        PlayerSkinUpdate skin = SkinUpdate(player);

        // The magnet hangs under part 5 and gets a kinematic Rigidbody, because Unity raises
        // trigger events only when a Rigidbody is involved.
        GameObject magnet = Host.Create("Magnet", skin.equip_objects[5].obj[0]);
        magnet.tag = "PlayerMagnit";
        magnet.AddComponent<Rigidbody>().isKinematic = true;
        magnet.AddComponent<SphereCollider>().isTrigger = true;
        // PlayerActiv0's rb field is given the magnet's own body.
        Host.Add<PlayerActiv0>(skin.equip_objects[5].obj[0], ("rb", magnet.GetComponent<Rigidbody>()));
        skin.equip_objects[6].obj[0].AddComponent<PlayerActiv1>();
        skin.equip_objects[7].obj[0].AddComponent<AudioSource>();
        Host.Add<PlayerActiv2>(skin.equip_objects[7].obj[0], ("prt", 2));
        skin.equip_objects[8].obj[0].AddComponent<PlayerActiv3>();
        skin.equip_objects[9].obj[0].AddComponent<PlayerActiv4>();

        GameObject abil0 = Particles("Abil0", player);
        abil0.AddComponent<PlayerAbil0>().enabled = false;
        GameObject abil1 = Particles("Abil1", player);
        abil1.AddComponent<AudioSource>();
        abil1.AddComponent<PlayerAbil1>().enabled = false;
        GameObject abil2 = Host.Create("Abil2", player);
        // Both rockets start with their collider and their script disabled.
        PlayerAbil2rocket[] rockets = new PlayerAbil2rocket[2];
        for (int i = 0; i < rockets.Length; i++)
        {
            GameObject rocket = Host.Create("Rocket" + i, abil2);
            rocket.AddComponent<SphereCollider>().enabled = false;
            rocket.AddComponent<Rigidbody>().isKinematic = true;
            rocket.AddComponent<CinemachineImpulseSource>();
            rocket.AddComponent<AudioSource>();
            rockets[i] = Host.Add<PlayerAbil2rocket>(rocket);
            rockets[i].enabled = false;
        }
        Host.Add<PlayerAbil2>(abil2, ("rockets", rockets), ("rocketPos", 2));
        GameObject abil3 = Particles("Abil3", player);
        GameObject impulse = Host.Create("Impulse", abil3);
        impulse.AddComponent<SphereCollider>().enabled = false;
        // The impulse collider starts disabled, and PlayerAbil3 holds its PlayerAbil3impulse.
        Host.Add<PlayerAbil3>(abil3, ("impulse", impulse.AddComponent<PlayerAbil3impulse>()));
        GameObject abil4 = Host.Create("Abil4", player);
        abil4.AddComponent<AudioSource>();
        Host.Add<PlayerAbil4>(abil4).enabled = false;

        GameObject speed = Particles("Speed", player);
        speed.AddComponent<AudioSource>();
        speed.AddComponent<PlayerSpeed>();
        Host.Create("Head", player).AddComponent<PlayerHeadBreak>();
        return player;
    }

    /// <summary>
    /// The sledge with its mount points and the ten parts (inactive until equipped), and the animal
    /// seat. In a level, parts 5-9 carry the passive items PlayerActiv0-4 (added by the caller).
    /// </summary>
    private static PlayerSkinUpdate SkinUpdate(GameObject player)
    {
        GameObject sledge = Host.Create("Sledge", player);
        sledge.AddComponent<MeshFilter>();
        sledge.AddComponent<MeshRenderer>();
        sledge.AddComponent<MergeMeshes>();
        // The Animal seat starts empty, with the animal field null.
        GameObject animal = Host.Create("Animal", player);
        Transform[] points = new Transform[SledgePoints];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Host.Create("Point" + i, sledge).transform;
        }
        PlayerSkinUpdate.EquipObject[] parts = new PlayerSkinUpdate.EquipObject[Parts];
        PlayerSkinUpdate.EquipObject[] broken = new PlayerSkinUpdate.EquipObject[Parts];
        for (int i = 0; i < Parts; i++)
        {
            // Part i hangs under mount point i and starts inactive.
            GameObject part = Host.Create("Part" + i, points[i].gameObject);
            part.AddComponent<MeshRenderer>();
            part.SetActive(false);
            parts[i].obj = new[] { part };
            // Each broken part is its own prefab, PartBreak0 to PartBreak9.
            broken[i].obj = new[] { Host.Prefab("PartBreak" + i) };
        }
        return Host.Add<PlayerSkinUpdate>(player, ("transforms", points), ("sledgeTransform", sledge.transform),
            ("animalTransform", animal.transform), ("animal", null), ("equip_objects", parts), ("equip_objectsBreak", broken));
    }

    /// <summary>
    /// The ability meter (icon and power text below its Animator) with PlayerAbil, which also holds
    /// one sprite per part for the chest opening.
    /// </summary>
    private static Animator AbilityMeter(GameObject parent)
    {
        Animator meter = Anim("Ability", parent);
        Host.Create("Icon", meter.gameObject).AddComponent<SpriteRenderer>();
        Host.Create("Power", meter.gameObject).AddComponent<TextMeshPro>();
        // PlayerAbil starts disabled; the same meter serves the menu world and the level HUD.
        Host.Add<PlayerAbil>(meter.gameObject, ("anim_abil", meter), ("spr_abil", Parts)).enabled = false;
        return meter;
    }

    private static Animator Anim(string name, GameObject parent)
    {
        return Host.Create(name, parent).AddComponent<Animator>();
    }

    private static SphereCollider Trigger(string name, GameObject parent)
    {
        SphereCollider trigger = Host.Create(name, parent).AddComponent<SphereCollider>();
        // Every trigger from this helper is a sphere with isTrigger set, which the Item, Gate and
        // Ice helpers build on.
        trigger.isTrigger = true;
        return trigger;
    }

    private static GameObject Particles(string name, GameObject parent)
    {
        GameObject go = Host.Create(name, parent);
        Host.Create("Particle", go).AddComponent<ParticleSystem>();
        return go;
    }

    /// <summary>
    /// A trigger sphere, with a particle child when the script plays one.
    /// </summary>
    private static GameObject Item(string name, GameObject parent, bool particle)
    {
        GameObject go = Trigger(name, parent).gameObject;
        if (particle)
        {
            // The particle child is always named "Particle".
            Host.Create("Particle", go).AddComponent<ParticleSystem>();
        }
        return go;
    }

    /// <summary>
    /// A gate, its trigger off until the mode activates it.
    /// </summary>
    private static IngameTypeCheckItem Gate(string name, GameObject parent)
    {
        GameObject gate = Item(name, parent, true);
        // Only the collider is turned off; the gate script stays attached.
        gate.GetComponent<SphereCollider>().enabled = false;
        return gate.AddComponent<IngameTypeCheckItem>();
    }

    private static TrapIce Ice(string name, GameObject parent)
    {
        GameObject trap = Item(name, parent, true);
        // The trap has a separate inner Trigger child that holds TrapIceTrigger.
        Trigger("Trigger", trap).gameObject.AddComponent<TrapIceTrigger>();
        return Host.Add<TrapIce>(trap, ("restore_count", 2));
    }

    private static BreakScript Break(string name, GameObject parent)
    {
        GameObject go = Item(name, parent, true);
        go.AddComponent<MeshRenderer>();
        // The filter is given an empty Mesh rather than none.
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
        return Host.Add<BreakScript>(go);
    }

    private static Collider Tagged(string name, string tag)
    {
        GameObject go = Host.Create(name);
        // Tagged objects are roots with a BoxCollider.
        go.tag = tag;
        return go.AddComponent<BoxCollider>();
    }
}
