// The scenes by build index, made in code with the objects and inspector values that the scripts'
// serialized fields need: 0 the main menu, 1 the gameplay core, 2 and 3 the maps. Every screen,
// panel and button that the scripts show or hide carries a Text; sprites, clips and models are
// blank placeholders.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using FPSWeapons;
using Generic;
using SelnoRel;
using SkyDiver;
using UnityEngine;
using UnityEngine.UI;
using MissionType = FPSWeapons.MissionHandler.MissionType;

public static class Scenes
{
    /// <summary>
    /// Program.Start calls this before it loads scene 0, so each build index the game loads needs a
    /// builder here.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(0, MainMenu);
        Host.RegisterScene(1, Gameplay);
        // Maps 2 and 3 share one builder and differ only in the sky-diver part added at its end.
        Host.RegisterScene(2, () => Map("Map2", false));
        Host.RegisterScene(3, () => Map("Map3", true));
    }

    private static void MainMenu()
    {
        GameObject sound = Obj("SoundController");
        // The clips array becomes the controller's list through Set; its order Click, MainMenu,
        // GamePlay has to match SoundType, since PlaySound indexes clips by the enum's value.
        Add<SoundController>(sound, "musicSource", Obj("Music", sound).AddComponent<AudioSource>(), "soundSource", Obj("Sounds", sound).AddComponent<AudioSource>(),
            "clips", new[] { new AudioClip("Click"), new AudioClip("MainMenu"), new AudioClip("GamePlay") });
        GameObject menu = Obj("Menu");
        // The store background starts inactive, so only the menu background shows at first.
        GameObject background = Obj("MenuBackground", menu), storeBackground = Obj("StoreBackground", menu, null, false);
        string[] names = { "ExitScreen", "MainScreen", "MissionsScreen", "StoreScreen", "LoadingScreen", "MoreGamesScreen", "SettingsScreen" };
        string[] titles = { "EXIT GAME?", "MAIN MENU", "MISSIONS", "STORE", "LOADING", "MORE GAMES", "SETTINGS" };
        // Names and titles pair by index, and only index 1, MainScreen, starts active; the other
        // screens show nothing in Screen output until something turns them on.
        GameObject[] screens = names.Select((name, i) => Obj(name, menu, titles[i], i == 1)).ToArray();
        Obj("ExitYes", screens[0], "YES");
        // The loading screen carries Loading, so Level(index) on it loads a scene by build index.
        screens[4].AddComponent<Loading>();
        GameObject info = Obj("InfoPanel", menu, "INFO");
        info.AddComponent<Animator>();
        // The screens and buttonHoverImage arrays come from the same array, so the hover image at
        // position i sits on screen i.
        Add<MainMenuController>(menu, "screens", screens, "infoPanel", info, "cashText", Txt("Cash", menu), "goldText", Txt("Gold", menu),
            "soundSlider", Obj("SoundSlider", screens[6]).AddComponent<Slider>(), "musicSlider", Obj("MusicSlider", screens[6]).AddComponent<Slider>(),
            "buttonHoverImage", screens.Select(s => s.AddComponent<Image>()).ToArray(), "hoverSprite", new Sprite("Hover"), "normalSprite", new Sprite("Normal"));
        GameObject fader = Obj("Fader", menu);
        fader.AddComponent<Image>();
        Add<ScreenFader>(fader, "fadeColor", Color.black, "fadeDelay", 0.2f, "fadeSpeed", 0.4f);
        Missions(screens[2]);
        Store(screens[3], background, storeBackground);
    }

    private static void Missions(GameObject screen)
    {
        MissionSelection selection = screen.AddComponent<MissionSelection>();
        GameObject mode = Obj("MissionMode", screen, "CHOOSE A SET");
        GameObject setOne = Obj("MissionSetOne", screen, "SET ONE", false), setTwo = Obj("MissionSetTwo", screen, "SET TWO", false);
        Sprite missionSprite = new Sprite("MissionBackground");
        MissionDetail[] missions = Enumerable.Range(1, 30).Select(no =>
        {
            // Missions 1 to 15 go under set one and 16 to 30 under set two, the same split
            // GameController uses for maps: mission 16 sits in set two and plays on map 3.
            GameObject entry = Obj("Mission" + no, no <= 15 ? setOne : setTwo, "");
            // Each entry gets an empty Text, and that Text becomes its own titleText.
            return Add<MissionDetail>(entry, "no", no, "titleText", entry.GetComponent<Text>(), "missionSelection", selection, "bgSprite", missionSprite);
        }).ToArray();
        GameObject popUp = Obj("MissionPopUp", screen, null, false);
        // Set writes into the object already held in missionPopUp; if that field were null, the
        // call would throw on GetType.
        Set(selection.missionPopUp, "PopUp", popUp, "titleText", Txt("PopUpTitle", popUp), "cashText", Txt("PopUpCash", popUp), "goldText", Txt("PopUpGold", popUp),
            "timeText", Txt("PopUpTime", popUp), "bgImage", popUp.AddComponent<Image>(), "playButton", Obj("PlayButton", popUp, "PLAY"), "speed", 4f);
        Set(selection, "missions", missions, "missionOneText", Txt("SetOneCount", mode), "missionTwoText", Txt("SetTwoCount", mode),
            "missionOneObj", setOne, "missionTwoObj", setTwo, "missionMode", mode);
    }

    private static void Store(GameObject screen, GameObject background, GameObject storeBackground)
    {
        // These names are field names on WeaponDetail: each stat value goes to the field of that
        // name, and its bar image goes to the name plus "Filler".
        string[] stats = { "damage", "fireRate", "accuracy", "ammo", "zoom", "range" };
        // One row per InventoryType in enum order, with one column per stat, read as values[i][s].
        int[][] values = { new[] { 40, 60, 50, 60, 20, 40 }, new[] { 25, 40, 60, 30, 0, 20 }, new[] { 80, 20, 30, 20, 0, 15 }, new[] { 90, 10, 95, 10, 90, 100 } };
        // Prices by type: Pistol (i = 1) costs 500 cash or 20 gold and gets sku "weapon_pistol".
        // Carbine costs nothing and is the default weapon.
        int[] cash = { 0, 500, 100, 1000 }, gold = { 0, 20, 30, 8 };
        GameObject player = Obj("MenuPlayer", screen);
        player.AddComponent<Animator>();
        // The nested Weapons type is not public, so it is looked up by reflection and created with
        // a non-public constructor allowed.
        Type weaponType = typeof(MenuPlayer).GetNestedType("Weapons", BindingFlags.NonPublic);
        var cards = new WeaponDetail[4];
        // Typed object[] because the element type is only known at run time; Set copies it into
        // the field's list type, which checks each element as it is added.
        var models = new object[4];
        for (int i = 0; i < 4; i++)
        {
            InventoryType type = (InventoryType)i;
            GameObject card = Obj(type.ToString(), screen, null, false);
            cards[i] = Add<WeaponDetail>(card, "type", type, "price", cash[i], "goldPrice", gold[i], "sku", "weapon_" + type.ToString().ToLower(), "isDefault", i == 0,
                "nameText", Txt(type + "Name", card), "priceText", Txt(type + "Price", card));
            for (int s = 0; s < stats.Length; s++)
                Set(cards[i], stats[s], values[i][s], stats[s] + "Filler", Obj("Filler", Obj("Bar", Obj(stats[s], card, stats[s].ToUpper()))).AddComponent<Image>());
            models[i] = Set(Activator.CreateInstance(weaponType, true), "name", type.ToString(), "Type", type,
                "PlayerObject", Obj(type + "InHand", player, type + " IN HAND", false), "StoreObject", Obj(type + "Model", screen, null, false));
        }
        MenuPlayer menuPlayer = Add<MenuPlayer>(player, "weapons", models, "equipTime", 0.5f,
            "nextWeaponTransform", Pos(Obj("NextWeapon", screen), 10, 0, 0).transform, "prevWeaponTransform", Pos(Obj("PrevWeapon", screen), -10, 0, 0).transform);
        GameObject inApp = Obj("InAppButton", screen, "IN-APP");
        // startPos and endPos mirror the weapon points at x 10 and x -10, and mainPos stays at the
        // origin.
        Add<WeaponsStore>(screen, "weapons", cards, "menuPlayer", menuPlayer, "bgObject", background, "storeBgObject", storeBackground,
            "mainPos", Obj("MainPos", screen).transform, "startPos", Pos(Obj("StartPos", screen), 10, 0, 0).transform, "endPos", Pos(Obj("EndPos", screen), -10, 0, 0).transform,
            "notEnoughPanel", Obj("NotEnoughPanel", screen, "NOT ENOUGH CASH OR GOLD", false), "buyButton", Obj("BuyButton", screen, "BUY"),
            "inAppButton", inApp, "inAppPriceText", Txt("InAppPrice", inApp), "buyHintsPopup", Obj("BuyHints", screen, "BUY A WEAPON WITH CASH OR GOLD", false));
    }

    private static void Gameplay()
    {
        GameObject controller = Obj("GameController");
        GameObject fps = Obj("FPS");
        GameObject player = Obj("Player", fps);
        // The player carries a Collider next to its CollisionDetector.
        player.AddComponent<Collider>();
        player.AddComponent<CollisionDetector>();
        GameObject miniMap = Obj("MiniMap");
        // The playercontroller is added inline, so GameController.getPlayer returns this Player
        // object.
        Add<GameController>(controller, "playerController", player.AddComponent<playercontroller>(), "MainFPS", fps,
            "minMap", Add<MiniMap>(miniMap, "miniMapCamera", Obj("MiniMapCamera", miniMap).AddComponent<Camera>()));

        GameObject pooling = Obj("PoolingManager");
        GameObject helicopter = Obj("Helicopter", pooling, "HELICOPTER", false);
        helicopter.AddComponent<AircraftController>();
        // Every pooled object starts inactive, which is what getPoolPrefab treats as free: six
        // enemies, one helicopter and two pickups.
        Add<PoolingManager>(pooling, "pools", new[]
        {
            Pool(PoolObjectType.Enemy, Enumerable.Range(1, 6).Select(i => Obj("Enemy" + i, pooling, "ENEMY", false))),
            Pool(PoolObjectType.Helicopter, new[] { helicopter }),
            Pool(PoolObjectType.PickUp, Enumerable.Range(1, 2).Select(i => PickUp(pooling, "PickUp" + i))),
        });

        GameObject ui = Obj("UI");
        // The HUD starts hidden, and the inventory panel starts shown.
        GameObject hud = Obj("FPSHUD", ui, "FPS HUD", false);
        GameObject inventory = Obj("InventoryPanel", ui, "INVENTORY");
        inventory.AddComponent<Animator>();
        inventory.AddComponent<InventorySystem>();
        GameObject pause = Obj("Pause", ui, "PAUSED", false);
        Add<Paused>(pause, "musicSlider", Obj("MusicSlider", pause).AddComponent<Slider>(), "soundSlider", Obj("SoundSlider", pause).AddComponent<Slider>(),
            "sensitivitySlider", Obj("SensitivitySlider", pause).AddComponent<Slider>());
        GameObject complete = Obj("GameComplete", ui, "MISSION COMPLETE", false);
        GameObject fail = Obj("GameFail", ui, "MISSION FAILED", false);
        // Each screen is paired with its type, and its screenName is taken from the GameObject's
        // name.
        var screens = new (GameObject screen, UIController.MenuScreen.Type type)[]
        {
            (hud, UIController.MenuScreen.Type.FPSHUD), (Obj("SkyDiverHUD", ui, "SKY DIVER HUD", false), UIController.MenuScreen.Type.SkyDiverHUD),
            (pause, UIController.MenuScreen.Type.Pause), (complete, UIController.MenuScreen.Type.GameComplete),
            (fail, UIController.MenuScreen.Type.GameFail), (inventory, UIController.MenuScreen.Type.InventoryPanel),
        };
        // Icon 0 is the empty hand, then one icon per InventoryType, so a type's icon index is its
        // value plus 1: Shotgun, value 2, uses icon 3, as ExtraPickUp.Picked asks.
        Sprite[] icons = new[] { "EmptyHand" }.Concat(Enum.GetNames(typeof(InventoryType))).Select(name => new Sprite(name)).ToArray();
        Image icon = Obj("Icon", hud).AddComponent<Image>();
        icon.sprite = icons[0];
        GameObject popUp = Obj("CustomPopUp", ui, null, false);
        UIController controls = Add<UIController>(ui, "menuScreens", screens.Select(s => new UIController.MenuScreen { screenName = s.screen.name, screen = s.screen, screenType = s.type }).ToArray(),
            "loading", Obj("Loading", ui, "LOADING", false).AddComponent<Loading>(), "iconSprites", icons, "iconImage", icon,
            "weaponIndicator", Obj("WeaponHint", hud, "PICK A WEAPON FIRST", false), "killCountText", Txt("KillCount", Obj("KillCounter", hud)),
            "shieldTime", Txt("ShieldTime", Obj("ShieldTimer", hud, null, false)), "crossHairImage", Obj("CrossHair", hud).AddComponent<Image>(),
            "missionCompleted", Add<MissionCompleted>(complete, "killsText", Txt("Kills", complete)), "missionFailed", Add<GameFailed>(fail, "messageText", Txt("FailMessage", fail)));
        // Get finds only non-public fields, and Set fills the popup object it returns in place;
        // there is one hidden object per MissionType in the enum's declared order.
        Set(Get(controls, "customPopup"), "mainObj", popUp, "titleText", Txt("PopUpTitle", popUp), "buttonText", Txt("PopUpButton", popUp),
            "missionTypes", Enum.GetNames(typeof(MissionType)).Select(name => Obj(name, popUp, name.ToUpper(), false)).ToArray());
    }

    private static PoolingManager.Pool Pool(PoolObjectType type, System.Collections.Generic.IEnumerable<GameObject> objects) =>
        new PoolingManager.Pool { type = type, objects = objects.ToList() };

    private static GameObject PickUp(GameObject pooling, string name)
    {
        // The pickup starts inactive so the pool can hand it out, and its Collider is the one
        // ShowPickUp turns back on.
        GameObject pickUp = Obj(name, pooling, null, false);
        pickUp.AddComponent<Collider>();
        // One inactive model per InventoryType in enum order, matching the index ShowPickUp uses
        // to show one model.
        Add<ExtraPickUp>(pickUp, "models", Enum.GetNames(typeof(InventoryType)).Select(type => Obj(type + "PickUp", pickUp, type.ToUpper() + " PICKUP", false)).ToArray());
        return pickUp;
    }

    /// <summary>
    /// The player stands at the origin: four enemy places, three of them in reach, a helicopter
    /// place, one pickup place per InventoryType and the boundary. Map 3 starts with the sky dive.
    /// </summary>
    private static void Map(string name, bool skyDiver)
    {
        GameObject map = Obj(name);
        // The shadow parent starts inactive and is given to MissionHandler as shadowObjectParent.
        GameObject shadows = Obj("Shadows", map, null, false);
        for (int i = 1; i <= 4; i++)
            Add<ShadowEnemy>(Pos(Obj("EnemyShadow" + i, shadows), 3 * i, 0, 4), "shadowType", PoolObjectType.Enemy);
        Add<ShadowEnemy>(Pos(Obj("HelicopterShadow", shadows), 20, 0, 20), "shadowType", PoolObjectType.Helicopter);
        foreach (InventoryType type in Enum.GetValues(typeof(InventoryType)))
            Add<ShadowPickUp>(Pos(Obj(type + "Shadow", shadows), 2 + (int)type, 0, -3), "PickUpType", type);
        MissionHandler handler = Add<MissionHandler>(map, "shadowObjectParent", shadows,
            "missions", new[] { MissionType.PickWeapon, MissionType.PickHealth, MissionType.PickShield, MissionType.SimpleEnemy, MissionType.HeliEnemy, MissionType.GameOver });
        Set(handler.refObjects, "startPos", Obj("StartPos", map).transform, "minMapLayers", (LayerMask)1);
        // Set writes into the aircraft object held by refObjects; the airbases sit 200 apart at
        // height 30.
        Set(handler.refObjects.aircraft, "startAirbase", Pos(Obj("StartAirbase", map), -100, 30, 0).transform, "endAirbase", Pos(Obj("EndAirbase", map), 100, 30, 0).transform, "speed", 50f);
        GameObject boundary = Obj("Boundary", map);
        boundary.tag = "GameOver";
        boundary.AddComponent<Collider>();
        // Map 2 ends here, with no sky-diver objects.
        if (!skyDiver) return;
        // The camera starts inactive, 100 above the map's origin, so SkyDiver's Update runs only
        // once something turns it on.
        GameObject camera = Pos(Obj("HelicopterCamera", map, "HELICOPTER VIEW", false), 0, 100, 0);
        camera.AddComponent<Camera>();
        // At fallSpeed 50 the camera covers the 100 units down to LandingPoint, which is left at
        // the origin, in two seconds, then calls Land.
        Add<SkyDiver.SkyDiver>(camera, "fallSpeed", 50f);
        Add<GroundTarget>(Obj("GroundTarget", map), "target", Obj("LandingPoint", map).transform);
        Set(handler.skyDiverMission, "isSkyDiverMission", true, "heliTargetPoint", camera.transform, "skyDiver_Helicopter_Camera", camera, "minMapLayers", (LayerMask)2);
    }

    private static GameObject Obj(string name, GameObject parent = null, string text = null, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before SetActive, so an inactive child under an active parent is
        // hidden by its own flag only.
        if (parent) go.transform.SetParent(parent.transform);
        // A null text adds no Text, while an empty string adds one that Screen lists as "name: "
        // while it is active.
        if (text != null) go.AddComponent<Text>().text = text;
        go.SetActive(active);
        return go;
    }

    private static Text Txt(string name, GameObject parent) => Obj(name, parent, "").GetComponent<Text>();

    /// <summary>
    /// The position is local, that is, relative to the parent given to Obj.
    /// </summary>
    private static GameObject Pos(GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The fields come as name and value pairs, applied right after AddComponent.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component, new() => Set(go.AddComponent<T>(), fields);

    /// <summary>
    /// Sets fields as the inspector does, by name, public or private; an array fills a list field.
    /// </summary>
    private static T Set<T>(T target, params object[] fields)
    {
        // The fields step by two; an odd count throws on the missing value, and an unknown name
        // leaves field null, which throws below.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object value = fields[i + 1];
            // An array given for a list field becomes a new instance of the field's type, built
            // with its parameterless constructor and filled in order.
            if (value is Array items && !field.FieldType.IsArray)
            {
                var list = (IList)Activator.CreateInstance(field.FieldType);
                foreach (object item in items) list.Add(item);
                value = list;
            }
            field.SetValue(target, value);
        }
        return target;
    }

    /// <summary>
    /// Reads only non-public instance fields, so a public field name makes GetField return null and
    /// the call throw.
    /// </summary>
    private static object Get(object target, string field) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
