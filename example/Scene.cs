using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.ThunderAndLightning;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds in code the scene that the Unity editor would hold: managers, player, rooms, tutorial,
/// data, prefabs, menus and effects. References the scene leaves unassigned get blank
/// placeholders (Fill). The campaign is generated once with a fixed seed, as the editor saved it.
/// </summary>
public static class Scene
{
    public const int RoomCount = 15;
    public static readonly Vector3 JoystickStart = new Vector3(150, 150, 0);

    static readonly List<GameObject> made = new List<GameObject>();

    public static void Build(bool testRoom = false)
    {
        made.Clear();
        UnityEngine.Random.InitState(7);

        GameObject root = Obj("Managers");
        GameObject account = Obj("Account", root.transform);
        if (testRoom) account.AddComponent<TestRoom>();
        else account.AddComponent<Account>().PackageName = "com.example.shooter";
        Database db = Add<Database>("Database", root.transform);
        Obj("LevelSelect", root.transform).AddComponent<LevelSelect>();
        Obj("ConfirmPurchase", root.transform).AddComponent<ConfirmPurchase>();
        Obj("FadeManager", root.transform).AddComponent<FadeManager>();
        Obj("VideoAdHandler", root.transform).AddComponent<VideoAdHandler>();
        SoundManager sound = Add<SoundManager>("SoundManager", root.transform);
        GameManager gm = Add<GameManager>("GameManager", root.transform);

        BuildData(db);
        Player player = BuildPlayer(db);
        gm.mainCam = player.mainCam;
        BuildUI(player);
        BuildMenus(db, player, sound);
        BuildLevels(testRoom ? account.GetComponent<TestRoom>() : null);
        BuildEffects();

        foreach (GameObject go in new List<GameObject>(made))
            foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
                if (c.GetType().Assembly == typeof(Account).Assembly) Fill(c, c.transform, 0);
        // The game's effect sources, which the sound setting mutes.
        List<AudioSource> fx = new List<AudioSource> { sound.lootPickup, sound.death, sound.buySound, player.GetComponent<AudioSource>() };
        foreach (Weapon w in db.Weapons) fx.Add(w.audio);
        sound.fx = fx.ToArray();
    }

    // ---- data: weapons, customize items, experience ----

    static readonly object[][] weapons = {
        // name, type, ammo, damage start/end, clip start/end, shots per second start/end, reload start/end, range, hit %, soft, hard, level, stars
        new object[] { "Pistol", Database.WeaponType.Pistol, Database.AmmoType.Pistol, 25f, 35f, 12, 20, 2f, 3f, 1.5f, 0.8f, 40, 70, 0, 0, 0, 1.5f },
        new object[] { "Revolver", Database.WeaponType.Pistol, Database.AmmoType.Pistol, 40f, 55f, 6, 10, 1.5f, 2f, 2f, 1.2f, 45, 75, 1500, 15, 2, 2.5f },
        new object[] { "Carbine", Database.WeaponType.Rifle, Database.AmmoType.Rifle, 20f, 28f, 30, 45, 4.5f, 6f, 2f, 1.4f, 60, 65, 3000, 30, 3, 3f },
        new object[] { "Marksman", Database.WeaponType.Rifle, Database.AmmoType.Rifle, 60f, 80f, 8, 12, 1f, 1.5f, 2.5f, 1.8f, 80, 90, 5000, 50, 5, 3.5f },
        new object[] { "Shotgun", Database.WeaponType.Shotgun, Database.AmmoType.Shotgun, 70f, 90f, 6, 9, 1f, 1.4f, 2.2f, 1.6f, 20, 85, 6000, 60, 7, 4f },
        new object[] { "Launcher", Database.WeaponType.Bazooka, Database.AmmoType.Rocket, 200f, 300f, 1, 2, 0.5f, 0.7f, 3f, 2f, 60, 95, 0, 100, -1, 4.5f },
    };

    static void BuildData(Database db)
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            object[] d = weapons[i];
            Weapon w = Add<Weapon>((string)d[0], db.transform);
            w.Name = w.NameIngame = (string)d[0];
            w.SubnameIngame = "Mk " + (i + 1);
            w.myIndex = i;
            w.WeaponType = (Database.WeaponType)d[1];
            w.ammoType = (Database.AmmoType)d[2];
            w.DamageStart = (float)d[3]; w.DamageEnd = (float)d[4];
            w.ClipSizeStart = (int)d[5]; w.ClipSizeEnd = (int)d[6];
            w.SpeedStart = (float)d[7]; w.SpeedEnd = (float)d[8];
            w.ReloadTimeStart = (float)d[9]; w.ReloadTimeEnd = (float)d[10];
            w.DPS = w.DamageStart * w.SpeedStart;
            w.Range = (int)d[11];
            w.hitChance = (int)d[12];
            w.SoftPrice = (int)d[13]; w.HardPrice = (int)d[14]; w.LevelRequirement = (int)d[15];
            w.Stars = (float)d[16];
            w.AmmoPerShot = 1;
            w.DropChance = 0.5f;
            w.FullUpgradeGoldPrice = 40 + 20 * i;
            w.UpgradePrices = new List<int> { 100 * (i + 1), 200 * (i + 1), 300 * (i + 1), 400 * (i + 1) };
            w.Unlocked = i == 0;
            w.MenuModel = MenuModel("Model" + i, w.transform);
            db.Weapons.Add(w);
            db.Ammo.Add(30);
        }
        string[] clothing = { "Jacket", "Camo", "Tuxedo" }, hats = { "None", "Cap", "Helmet" };
        for (int i = 0; i < 3; i++)
        {
            db.Clothing.Add(Item(clothing[i], i, db.transform));
            db.Hats.Add(Item(hats[i], i, db.transform));
        }
        for (int level = 1; level <= 20; level++) db.ExperienceList.Add(100 * level);
    }

    static CustomizeItem Item(string name, int index, Transform parent)
    {
        CustomizeItem item = Add<CustomizeItem>(name, parent);
        item.Name = name;
        item.Index = index;
        item.Unlocked = index == 0;
        item.SoftPrice = index == 1 ? 500 : 0;
        item.HardPrice = 5 * index;
        item.MenuModel = MenuModel(name + "Model", item.transform);
        return item;
    }

    static WeaponItem MenuModel(string name, Transform parent)
    {
        WeaponItem model = Add<WeaponItem>(name, parent);
        model.MainSelectionCameraPosition = Obj("MainCameraPosition", model.transform, 0, 1, -2).transform;
        model.SlotCameraPosition = Obj("SlotCameraPosition", model.transform, 0, 0.5f, -1).transform;
        return model;
    }

    // ---- player ----

    static Player BuildPlayer(Database db)
    {
        GameObject go = Obj("Player");
        Player player = go.AddComponent<Player>();
        FirstPersonController fpc = go.AddComponent<FirstPersonController>();
        PlayerCustomization custom = go.AddComponent<PlayerCustomization>();
        player.playerController = fpc;
        player.myCustomization = custom;
        player.healthFactor = 20;
        player.mainCam = Add<Camera>("Main Camera", go.transform);
        player.mainCam.transform.localPosition = new Vector3(0, 1.6f, 0);
        fpc.characterCamera = player.mainCam.gameObject.AddComponent<CharacterCamera>();
        player.animationCharacter = Add<AnimationCharacter>("Character", go.transform);
        fpc.animator = player.animationCharacter.animator = player.animationCharacter.gameObject.AddComponent<Animator>();
        Serialize(fpc, "m_WalkSpeed", 5f);
        Serialize(fpc, "m_RunSpeed", 10f);
        Serialize(fpc, "m_RunstepLenghten", 0.7f);
        Serialize(fpc, "m_StickToGroundForce", 10f);
        Serialize(fpc, "m_GravityMultiplier", 2f);
        Serialize(fpc, "m_StepInterval", 5f);
        Serialize(fpc, "m_FootstepSounds", new[] { Clip("Step0"), Clip("Step1"), Clip("Step2") });
        Serialize(fpc, "m_JumpSound", Clip("Jump"));
        Serialize(fpc, "m_LandSound", Clip("Land"));

        Transform models = Obj("Models", go.transform).transform;
        for (int i = 0; i < db.Clothing.Count; i++) custom.ClothingModels.Add(Obj(db.Clothing[i].Name, models));
        for (int i = 0; i < db.Hats.Count; i++) custom.HatModels.Add(Obj(db.Hats[i].Name, models));
        for (int i = 0; i < db.Weapons.Count; i++)
        {
            WeaponModel model = Add<WeaponModel>(db.Weapons[i].Name + "Model", models);
            model.Muzzle = Obj("Muzzle", model.transform).transform;
            model.Muzzle.gameObject.SetActive(false);
            custom.WeaponModels.Add(model.gameObject);
        }
        return player;
    }

    // ---- game interface ----

    static void BuildUI(Player player)
    {
        UIManager ui = Add<UIManager>("UIManager");
        ui.InterfaceScreen = Obj("InterfaceScreen", ui.transform);
        ui.InterfaceScreen.SetActive(false);
        Transform hud = ui.InterfaceScreen.transform;
        ui.FireButton = Obj("FireButton", hud);
        ui.CoverJumpButton = Obj("CoverJumpButton", hud);
        ui.CoverJumpButton.SetActive(false);
        ui.EnemiesAlerted = Obj("EnemiesAlerted", hud);
        ui.EnemiesAlerted.SetActive(false);
        ui.AlertDangerImage = Add<Image>("AlertDanger", hud);
        ui.AlertDangerImage.gameObject.SetActive(false);
        ui.healthBar = Add<RectTransform>("EnemyHealthBar", hud);
        ui.healthBar.sizeDelta = new Vector2(100, 10);
        ui.healthBar.gameObject.SetActive(false);
        ui.firstRadar = Radar("FirstRadar", hud);
        ui.secondRadar = Radar("SecondRadar", hud);
        DamageDirectionHandler damage = Add<DamageDirectionHandler>("DamageDirection", hud);
        foreach (DamageDirectionHandler.DamageDirection side in new[] { damage.damageForward, damage.damageLeft, damage.damageBack, damage.damageRight })
        {
            side.image = Add<Image>("DamageSide", damage.transform);
            side.image.gameObject.SetActive(false);
        }
        ui.damageDirectionHandler = damage;
        ui.PauseScreen = Obj("PauseScreen", ui.transform);
        ui.PauseScreen.SetActive(false);

        EndScreen end = Add<EndScreen>("EndScreen", ui.transform);
        end.gameObject.AddComponent<CanvasGroup>();
        end.EndScreenHolder = end.gameObject;
        end.gameObject.SetActive(false);
        ui.EndScreen = end;

        Joystick stick = Add<Joystick>("Joystick");
        stick.transform.position = JoystickStart;
        ui.joystick = player.playerController.joyStick = stick;

        ObjectiveManager objectives = Add<ObjectiveManager>("ObjectiveManager", ui.transform);
        // The rows show in the game and in the pause panel: under the manager, hidden until a set starts.
        for (int i = 0; i < 3; i++) objectives.Entries.Add(Add<ObjectiveEntry>("Objective" + i, objectives.transform));
        foreach (ObjectiveEntry entry in objectives.Entries) entry.gameObject.SetActive(false);
    }

    static Radar Radar(string name, Transform parent)
    {
        Radar radar = Add<Radar>(name, parent);
        radar.thisRadar = radar.gameObject.AddComponent<RectTransform>();
        radar.thisRadar.sizeDelta = new Vector2(200, 200);
        radar.SetRadar();
        for (int i = 0; i < 12; i++)
        {
            Image blip = Add<Image>("Blip" + i, radar.transform);
            Add<RectTransform>("Cone", blip.transform);
            blip.gameObject.SetActive(false);
            radar.blipPool.Add(blip);
        }
        radar.gameObject.SetActive(false);
        return radar;
    }

    // ---- menus, shops, loading screen ----

    static void BuildMenus(Database db, Player player, SoundManager sound)
    {
        MenuManager mm = Add<MenuManager>("MenuManager");
        mm.PlayerCustomization = player.myCustomization;
        mm.MainMenu = Screen("MainMenu", mm.transform);
        mm.LevelSelectionMenu = Screen("LevelSelectionMenu", mm.transform);
        mm.CustomizeMenuScreen = Screen("CustomizeMenuScreen", mm.transform);
        mm.ShopCurrency = Screen("ShopCurrency", mm.transform);

        Menu_TopBar top = Add<Menu_TopBar>("TopBar", mm.transform);
        top.MM = mm;
        top.gameObject.SetActive(false);
        mm.TopBar = top.gameObject;

        SettingsMenu settings = Add<SettingsMenu>("SettingsMenu", mm.transform);
        settings.gameObject.AddComponent<CanvasGroup>();
        settings.MM = mm;
        settings.SM = sound;
        settings.gameObject.SetActive(false);
        mm.SettingsMenu = settings.gameObject;

        LevelUpScreen levelUp = Add<LevelUpScreen>("LevelUpScreen", mm.transform);
        levelUp.gameObject.SetActive(false);
        mm.LevelUpScreen = levelUp;

        WeaponDealer dealer = Add<WeaponDealer>("WeaponDealer", mm.transform);
        dealer.WeaponDealerScreen = Screen("WeaponDealerScreen", dealer.transform);
        dealer.IntroScreen = Screen("IntroScreen", dealer.WeaponDealerScreen.transform);
        dealer.UpgradeScreen = Screen("UpgradeScreen", dealer.WeaponDealerScreen.transform);
        dealer.ConsumablesScreen = Screen("ConsumablesScreen", dealer.WeaponDealerScreen.transform);
        dealer.weaponStats = Add<WeaponStats>("WeaponStats", dealer.UpgradeScreen.transform);
        dealer.Slot = Add<RectTransform>("Slot", dealer.transform);
        dealer.Slot.sizeDelta = new Vector2(200, 200);
        string[] categories = { "Pistols", "Rifles", "Heavy" };
        for (int i = 0; i < categories.Length; i++)
        {
            WeaponDealer.WeaponCategory category = new WeaponDealer.WeaponCategory();
            category.Name = categories[i];
            category.NewContentImage = Obj(categories[i] + "New", dealer.IntroScreen.transform);
            category.WeaponsInCategory.Add(db.Weapons[2 * i]);
            category.WeaponsInCategory.Add(db.Weapons[2 * i + 1]);
            dealer.weaponCategories.Add(category);
        }
        for (int i = 0; i < 4; i++) dealer.WeaponSlots.Add(Slot("WeaponSlot" + i, dealer.UpgradeScreen.transform));

        CustomizeMenu customize = Add<CustomizeMenu>("CustomizeMenu", mm.transform);
        customize.CustomizeItemScreen = Screen("CustomizeItemScreen", customize.transform);
        customize.Slot = Add<RectTransform>("Slot", customize.transform);
        customize.Slot.sizeDelta = new Vector2(200, 200);
        customize.itemCategories.Add(new CustomizeMenu.ItemCategory { Name = "Clothing", customizeType = CustomizeMenu.CustomizeType.Clothing, CustomizablesInCategory = db.Clothing });
        customize.itemCategories.Add(new CustomizeMenu.ItemCategory { Name = "Hats", customizeType = CustomizeMenu.CustomizeType.Hats, CustomizablesInCategory = db.Hats });
        for (int i = 0; i < 4; i++) customize.ItemSlots.Add(Slot("ItemSlot" + i, customize.CustomizeItemScreen.transform));

        MenuBar bar = Add<MenuBar>("MenuBar", mm.transform);
        bar.gameObject.SetActive(false);
        foreach (GameObject screen in new[] { mm.MainMenu, mm.LevelSelectionMenu, dealer.WeaponDealerScreen, customize.CustomizeItemScreen })
        {
            bar.Screens.Add(screen);
            bar.SelectedTabs.Add(Obj(screen.name + "Tab", bar.transform));
        }
        mm.menuBar = bar;

        Add<UnibillManager>("UnibillManager", mm.transform);
        object[][] packs = { new object[] { "gold_small", 0.99f, 20, "" }, new object[] { "gold_medium", 4.99f, 120, "POPULAR" }, new object[] { "gold_large", 9.99f, 300, "BEST VALUE" } };
        foreach (object[] p in packs)
        {
            UnibillPack pack = Add<UnibillPack>((string)p[0], mm.ShopCurrency.transform);
            pack.ID = (string)p[0];
            pack.Price = (float)p[1];
            pack.Reward = (int)p[2];
            pack.CallToActionText = (string)p[3];
            pack.PromotionalText = pack.Reward + " gold";
            pack.gameObject.AddComponent<UnibillMenuItem>().myPack = pack;
        }

        LoadingScreen loading = Add<LoadingScreen>("LoadingScreen");
        loading.LoadingScreenObject = Obj("Loading", loading.transform);
        LoadingScreenTip tip = Add<LoadingScreenTip>("Tip", loading.LoadingScreenObject.transform);
        tip.LoadingTips.Add("Stay in cover to take no damage.");
        tip.LoadingTips.Add("Enemies you are not seen by are easier to beat.");
        Add<LoadingAnimation>("Spinner", loading.LoadingScreenObject.transform);
        loading.LoadingScreenObject.SetActive(false);

        Add<TouchCameraOrbit>("MenuCamera").gameObject.AddComponent<Camera>();
    }

    static GameObject Screen(string name, Transform parent)
    {
        GameObject screen = Obj(name, parent);
        screen.AddComponent<CanvasGroup>();
        screen.SetActive(false);
        return screen;
    }

    static WeaponSlot Slot(string name, Transform parent)
    {
        WeaponSlot slot = Add<WeaponSlot>(name, parent);
        slot.camera = Obj("SlotCamera", slot.transform).transform;
        return slot;
    }

    // ---- rooms, campaign, tutorial, prefabs ----

    static void BuildLevels(TestRoom testRoom)
    {
        LevelManager lm = Add<LevelManager>("LevelManager");
        GameObject enemy = Host.Prefab(Obj("Enemy"));
        Enemy e = enemy.AddComponent<Enemy>();
        e.myBox = enemy.AddComponent<BoxCollider>();
        e.healthBarPoint = Obj("HealthBarPoint", enemy.transform, 0, 2, 0).transform;
        e.animationCharacter = Add<AnimationCharacter>("Character", enemy.transform);
        e.animationCharacter.animator = e.animationCharacter.gameObject.AddComponent<Animator>();
        Add<SpawnManager>("SpawnManager").EnemiesPool.Add(enemy);

        GameObject loot = Host.Prefab(Obj("Loot"));
        loot.AddComponent<BoxCollider>().isTrigger = true;
        Loot l = loot.AddComponent<Loot>();
        for (int i = 0; i < l.WeaponMeshes.Length; i++)
        {
            l.WeaponMeshes[i] = Obj("Mesh" + i, loot.transform);
            l.WeaponMeshes[i].SetActive(false);
        }
        lm.LootPrefab = loot;

        CoverManager cm = Add<CoverManager>("CoverManager");
        CoverJump jump = Add<CoverJump>("CoverJump");
        Transform[] nodes = { Obj("Node0", jump.transform).transform, Obj("Node1", jump.transform, 1, 0, 2).transform, Obj("Node2", jump.transform, 0, 0, 4).transform };
        for (int i = 0; i < nodes.Length; i++)
            jump.Nodes.Add(new CoverJump.Node { thisNode = nodes[i], nextNode = i + 1 < nodes.Length ? nodes[i + 1] : null });
        cm.CoverJumpPrefab = jump.gameObject;

        ObjectiveSet.ObjectiveTypes[] types = { ObjectiveSet.ObjectiveTypes.KillAll, ObjectiveSet.ObjectiveTypes.ExitRoom, ObjectiveSet.ObjectiveTypes.PickUpItem };
        ObjectiveSet.ConditionTypes[] conditions = { ObjectiveSet.ConditionTypes.None, ObjectiveSet.ConditionTypes.Undetected, ObjectiveSet.ConditionTypes.WithinTime };
        for (int r = 0; r < RoomCount; r++)
        {
            ObjectiveSet.ConditionTypes condition = conditions[r / 3 % 3];
            // The first hit alerts the room, so a KillAll set can't be won undetected.
            if (types[r % 3] == ObjectiveSet.ObjectiveTypes.KillAll && condition == ObjectiveSet.ConditionTypes.Undetected) condition = ObjectiveSet.ConditionTypes.None;
            Room room = Room("Room" + r, new Vector3(200 * r, 0, 0), types[r % 3], condition, r == 13);
            lm.Rooms.Add(new LevelManager.RoomData { myRoom = room, ObjectiveSet = 0 });
        }
        lm.TotalRoomEarnings = 48000;
        lm.rewardCurve = new AnimationCurve(new Keyframe(0, 0.25f), new Keyframe(1, 1));
        lm.GenerateCampaign();
        for (int i = 0; i < lm.Campaign.Count; i++)
        {
            lm.Campaign[i].BaseXP = 60 + 10 * i;
            lm.Campaign[i].VideoReward = 100 + 10 * i;
        }

        Room tutorialRoom = Room("TutorialRoom", new Vector3(0, 0, -500), ObjectiveSet.ObjectiveTypes.ExitRoom, ObjectiveSet.ConditionTypes.None, false);
        tutorialRoom.gameObject.SetActive(false);
        lm.TutorialLevel = new LevelManager.CampaignLevel { BaseReward = 0, BaseXP = 0, VideoReward = 50 };
        lm.TutorialLevel.Rooms.Add(new LevelManager.RoomData { myRoom = tutorialRoom, ObjectiveSet = 0 });
        Tutorial tutorial = Add<Tutorial>("Tutorial", tutorialRoom.transform);
        tutorial.cover = tutorialRoom.GetComponentInChildren<Cover>(true);
        tutorial.cover.Jumpable = false;
        tutorial.Exit = tutorialRoom.ObjectiveSets[0].Objectives[0].Trigger;
        tutorial.Exit.name = "TutorialExit";
        tutorial.Exit.SetActive(false);
        for (int i = 0; i < 7; i++) tutorial.TutorialScreens.Add(Obj("TutorialScreen" + i, tutorial.transform));
        foreach (GameObject screen in tutorial.TutorialScreens) screen.SetActive(false);
        for (int i = 1; i <= 6; i++) Obj("TutorialTrigger" + i, tutorialRoom.transform, 0, 0, 5 * i).AddComponent<TutorialTrigger>();

        if (testRoom != null) testRoom.roomToPlay = lm.Rooms[0].myRoom;

        // A wave of enemies in Room10 (an ExitRoom set, level 1): spawned at the wave's waypoints
        // in the room, they patrol the room's paths.
        Room waveRoom = lm.Rooms[10].myRoom;
        GameObject wave = Obj("SpawnWave", waveRoom.transform);
        SpawnSystem spawner = wave.AddComponent<SpawnSystem>();
        spawner.SpawnObjects = new[] { enemy };
        spawner.SpawnPoints = new Waypoint[2];
        for (int i = 0; i < 2; i++)
        {
            spawner.SpawnPoints[i] = Obj("WavePoint" + i, wave.transform, 10 * i - 5, 0, 30).AddComponent<Waypoint>();
            spawner.SpawnPoints[i].nextWaypoint = waveRoom.EnemySpawns[2 * i].GetComponent<Waypoint>().nextWaypoint;
        }
        spawner.Parent = wave;
        SpawnWaveModifier modifier = wave.AddComponent<SpawnWaveModifier>();
        modifier.Frequency = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(10, 2));
        modifier.SpawnBurst = new AnimationCurve(new Keyframe(0, 0.1f), new Keyframe(10, 0.3f));
        modifier.MaxSpawns = 5;
        waveRoom.SpawnWave = modifier;
    }

    /// <summary>
    /// Three enemies patrol 20 to 34 units ahead of the player spawn (out of sight, in weapon range);
    /// a cover, an exit beyond them and an item to the side.
    /// </summary>
    static Room Room(string name, Vector3 at, ObjectiveSet.ObjectiveTypes type, ObjectiveSet.ConditionTypes condition, bool customPath)
    {
        Room room = Add<Room>(name);
        room.transform.position = at;
        room.container = Obj("Container", room.transform).transform;
        room.EnemySpawnParent = Obj("Spawns", room.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            float x = 8 * (i - 1);
            Waypoint spawn = Obj("Spawn" + i, room.EnemySpawnParent, x, 0, i == 1 ? 34 : 30).AddComponent<Waypoint>();
            Waypoint patrol = Obj("Patrol" + i, room.EnemySpawnParent, x, 0, 20).AddComponent<Waypoint>();
            spawn.nextWaypoint = patrol;
            patrol.nextWaypoint = spawn;
            room.EnemySpawns.Add(spawn.transform);
        }
        Cover cover = Obj("Cover", room.transform, 0, 0, 2).AddComponent<Cover>();
        cover.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        cover.myAxis = global::Cover.Axis.Y;
        cover.positiveAxis = true;
        cover.myDir = Vector3.forward;
        cover.Jumpable = true;

        ObjectiveSet set = new ObjectiveSet();
        set.PlayerSpawn = Obj("PlayerSpawn", room.transform).transform;
        set.PlayerSpawn.gameObject.AddComponent<PlayerSpawn>();
        set.condition = condition;
        set.timeLimit = 60;
        GameObject exit = Obj("Exit", room.transform, 0, 0, 40);
        exit.AddComponent<ObjectiveTrigger>();
        GameObject item = Obj("Item", room.transform, 6, 0, 12);
        item.AddComponent<ObjectiveTrigger>();
        if (type == ObjectiveSet.ObjectiveTypes.KillAll) set.Objectives.Add(new ObjectiveSet.Objective { text = "Kill all enemies", objectiveType = type });
        if (type == ObjectiveSet.ObjectiveTypes.PickUpItem) set.Objectives.Add(new ObjectiveSet.Objective { text = "Pick up the intel", objectiveType = type, Item = item });
        set.Objectives.Add(new ObjectiveSet.Objective { text = "Reach the exit", objectiveType = ObjectiveSet.ObjectiveTypes.ExitRoom, Trigger = exit });
        if (type != ObjectiveSet.ObjectiveTypes.PickUpItem) item.SetActive(false);
        if (customPath)
        {
            set.CustomPath = Obj("CustomPath", room.transform).AddComponent<EnemyPath>();
            for (int i = 0; i < 2; i++)
            {
                Waypoint spawn = Obj("PathSpawn" + i, set.CustomPath.transform, 12 * i - 6, 0, 26).AddComponent<Waypoint>();
                spawn.radarLevel = i;
                set.CustomPath.EnemySpawns.Add(spawn.transform);
            }
        }
        room.ObjectiveSets.Add(set);
        return room;
    }

    // ---- effects ----

    static void BuildEffects()
    {
        Lightning flash = Add<Lightning>("Lightning");
        flash.targetLight = flash.gameObject.AddComponent<Light>();
        flash.Interval = 3;
        flash.Duration = 0.5f;
        flash.endIntensity = 3;
        flash.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.2f, 1), new Keyframe(1, 0));

        GameObject storm = Obj("Storm");
        storm.AddComponent<Light>();
        storm.AddComponent<AudioSource>();
        LightningTweened tweened = storm.AddComponent<LightningTweened>();
        tweened.SoundClips = new[] { Clip("Thunder0"), Clip("Thunder1") };
        tweened.LightningVisual = new[] { Add<LightningBoltPrefabScriptBase>("Bolt", storm.transform) };

        Sea sea = Add<Sea>("Sea");
        sea.ease = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        Add<Plateau>("Plateau").axis = Plateau.Axis.Y;

        Basics basics = Add<Basics>("Basics");
        basics.cubeA = Obj("CubeA", null, 0, 0, 0).transform;
        basics.cubeB = Obj("CubeB", null, 3, 0, 0).transform;
        Add<Sequences>("Sequences").target = Obj("SequenceTarget").transform;
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        made.Add(go);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>A private [SerializeField] value, set as the serializer would.</summary>
    static void Serialize(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Blank placeholders for the engine references the scene leaves unassigned: a screen object
    /// (inactive, with a CanvasGroup), a UI or engine part, a blank sprite or clip.
    /// </summary>
    static void Fill(object target, Transform parent, int depth)
    {
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                object value = f.GetValue(target);
                if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                {
                    if ((UnityEngine.Object)value == null) f.SetValue(target, Placeholder(f.FieldType, f.Name, parent));
                }
                else if (f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
                {
                    Array array = (Array)value;
                    for (int i = 0; array != null && i < array.Length; i++)
                        if ((UnityEngine.Object)array.GetValue(i) == null) array.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + i, parent), i);
                }
                else if (value != null && depth < 2 && f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && !(value is System.Collections.IEnumerable))
                {
                    Fill(value, parent, depth + 1);
                }
            }
        }
    }

    static UnityEngine.Object Placeholder(Type type, string name, Transform parent)
    {
        if (type.Assembly != typeof(GameObject).Assembly || type.IsAbstract) return null;
        if (type == typeof(GameObject))
        {
            GameObject screen = new GameObject(name, typeof(CanvasGroup));
            screen.transform.SetParent(parent, false);
            screen.SetActive(false);
            return screen;
        }
        if (!typeof(Component).IsAssignableFrom(type))
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        GameObject holder = new GameObject(name);
        holder.transform.SetParent(parent, false);
        return holder.AddComponent(type);
    }
}
