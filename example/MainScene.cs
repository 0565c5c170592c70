// The example host's part: builds the main scene and the prefabs in code, wired as the scene
// would be. The camera shows 7.2 x 12.8 units from its position (bottom left); the ground's top
// is at y 1, the hero bounces between y 1.5 and 7.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class MainScene
{
    /// <summary>
    /// Each kind names both a pool child and a prefab registered as "Prefabs/" + kind, so this list
    /// drives both.
    /// </summary>
    static readonly string[] EnemyKinds = { "Pig", "Alpaca", "Bee", "Bird", "Buffalow", "Chick", "Cow", "Crow", "Owl", "Vampire", "IronPig" };
    /// <summary>
    /// These kinds get kinematic bodies, so gravity does not pull them down. The rest get dynamic
    /// bodies.
    /// </summary>
    static readonly string[] Flyers = { "Bee", "Bird", "Crow", "Owl", "Vampire" };

    /// <summary>
    /// Keyed by GameObject name. A later button with the same name replaces the earlier entry,
    /// which is why row buttons carry a number.
    /// </summary>
    public readonly Dictionary<string, tk2dUIItem> Buttons = new Dictionary<string, tk2dUIItem>();
    public readonly Dictionary<string, tk2dTextMesh> Texts = new Dictionary<string, tk2dTextMesh>();
    /// <summary>
    /// Kept so the host can find these roots without searching the scene.
    /// </summary>
    public GameObject Hero, Pool, AllEnemy, Missions, ShopItems;

    /// <summary>Unloads whatever ran before, as a new start of the program would, and loads the main scene.</summary>
    public static MainScene Load(bool isLoadLocal = true)
    {
        // The order matters. Statics are reset before Build, so the new scripts' Awake methods see
        // starting values rather than the previous run's instances. The seed is fixed so that
        // every load plays the same random sequence.
        Engine.BeginScene();
        ResetStatics(typeof(GameManager).Assembly.GetTypes());
        // These two library types keep statics of their own, such as the rewarded ad's shared
        // instance and its event handlers, which would otherwise survive into the next load.
        ResetStatics(typeof(GoogleMobileAds.Api.RewardBasedVideoAd), typeof(StartApp.StartAppWrapper));
        AudioSource.Heard.Clear();
        UnityEngine.Random.InitState(1);
        var scene = new MainScene();
        scene.Build(isLoadLocal);
        Engine.EndScene();
        return scene;
    }

    /// <summary>
    /// Static so that it outlives each scene. It holds each field's value as first seen, and later
    /// calls restore every field recorded so far.
    /// </summary>
    static Dictionary<FieldInfo, object> initialStatics;

    // Static fields go back to the values they had when the program started; a list starts empty again.
    static void ResetStatics(params Type[] types)
    {
        if (initialStatics == null) initialStatics = new Dictionary<FieldInfo, object>();
        // Generic type definitions are skipped because their static fields can't be read without
        // type arguments.
        foreach (Type t in types.Where(t => !t.IsGenericTypeDefinition))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly && !initialStatics.ContainsKey(f)) initialStatics[f] = f.GetValue(null);
        foreach (KeyValuePair<FieldInfo, object> field in initialStatics)
            field.Key.SetValue(null, field.Value is System.Collections.IList && !(field.Value is Array) ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
    }

    /// <summary>
    /// The position is set after parenting, so x and y are relative to the parent. With no parent
    /// they are world positions.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

    tk2dTextMesh Text(string name, GameObject parent, string text = "")
    {
        // Registers the text under its name, replacing an earlier one with the same name.
        var t = Texts[name] = Add<tk2dTextMesh>(Obj(name, parent));
        t.text = text;
        return t;
    }

    /// <summary>
    /// The offset moves the box only vertically.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger, float offsetY = 0)
    {
        var b = Add<BoxCollider2D>(go);
        b.size = new Vector2(w, h);
        b.offset = new Vector2(0, offsetY);
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>
    /// Maps 0 to 0 and 1 to 1 in a straight line, standing in for curves the scene would set in the
    /// editor.
    /// </summary>
    static AnimationCurve Linear() => AnimationCurve.Linear(0, 0, 1, 1);

    /// <summary>
    /// The three method names are the messages sent to target on click, press and release. The
    /// button also gets a sprite, which Show reads to report the button.
    /// </summary>
    GameObject Button(string name, GameObject parent, GameObject target, string click, string down = "", string up = "", float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        var item = Add<tk2dUIItem>(go);
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = click;
        item.SendMessageOnDownMethodName = down;
        item.SendMessageOnReleaseMethodName = up;
        Add<tk2dSprite>(go);
        Buttons[name] = item;
        return go;
    }

    /// <summary>
    /// A null clip gives a source with no clip, used where the clips are set on the script instead.
    /// </summary>
    static AudioSource Source(GameObject go, string clip) { var s = Add<AudioSource>(go); s.clip = clip == null ? null : new AudioClip(clip); return s; }

    void Build(bool isLoadLocal)
    {
        // Prefabs are registered before any script is added, so a script that loads one by path
        // already finds it.
        BuildPrefabs();

        // Managers first: other scripts reach them through their instances.
        GameObject gameManagerObject = Obj("GameManager");
        var gm = Add<GameManager>(gameManagerObject);
        GameObject audio = Obj("AudioManager");
        var am = Add<AudioManager>(audio);
        am.audioMenu = Obj("audioMenu", audio);
        Source(am.audioMenu, "menuMusic");
        am.audioOnGame = Obj("audioOnGame", audio);
        Source(am.audioOnGame, "gameMusic");
        am.audioEffect = Obj("AudioEffect", audio);
        var effect = Add<AudioEffect>(am.audioEffect);
        effect.audioSource = Source(am.audioEffect, null);
        // Every public AudioClip field of AudioEffect gets a clip named after the field.
        foreach (FieldInfo f in typeof(AudioEffect).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(effect, new AudioClip(f.Name));

        // The camera and the background layers.
        GameObject camera = Obj("Main Camera");
        var tkCam = Add<tk2dCamera>(camera);
        Add<Camera>(camera);
        var cameraManager = Add<CameraManager>(camera);
        // The layers sit at x 3.6, the middle of the 7.2-unit-wide view.
        cameraManager.Cloud = Obj("Cloud", null, 3.6f, 10).transform;
        cameraManager.House1 = Obj("House1", null, 3.6f, 3).transform;
        cameraManager.House2 = Obj("House2", null, 3.6f, 4).transform;
        cameraManager.Wall = Obj("Wall", null, 3.6f, 2).transform;
        gm.txtGold = Text("txtGold", camera);

        // Centred at y 0.5 with a height of 1, so its top is at y 1. It is 40 wide, well past the
        // view on both sides.
        GameObject ground = Obj("Ground", null, 3.6f, 0.5f, "ground");
        Box(ground, 40, 1, false);

        // The pools, the enemies on the field and the gold shown.
        GameObject pool = Pool = Obj("PoolAll");
        var poolAll = Add<PoolAll>(pool);
        // One child per enemy kind plus Gold and Gem, looked up by name just below.
        foreach (string kind in EnemyKinds.Concat(new[] { "Gold", "Gem" })) Obj(kind, pool);
        poolAll.ROOM_GOLD_POOL = pool.transform.Find("Gold");
        poolAll.ROOM_GEM_POOL = pool.transform.Find("Gem");
        poolAll.ROOM_GOLD_SHOW = Obj("GoldShow", pool).transform;
        AllEnemy = Obj("AllEnemy", pool);
        Add<AllEnemy>(AllEnemy);

        GameObject spawn = Obj("SpawnE");
        var spawnEnemys = Add<SpawnEnemys>(spawn);
        spawnEnemys.allEnemy = AllEnemy;
        spawnEnemys.PoolAll = pool.transform;
        // Five spawn points named "1" to "5". The ones at x -5 and 12 lie outside the 0 to 7.2
        // view, and the one at y 11 is near its top.
        float[,] points = { { 1, 4 }, { 6, 4 }, { -5, 9 }, { 12, 9 }, { 3.6f, 11 } };
        for (int i = 0; i < points.GetLength(0); i++) Obj((i + 1).ToString(), spawn, points[i, 0], points[i, 1]);

        // The hero.
        Hero = Obj("Character", null, 3.6f, 7, "character");
        Box(Hero, 1, 1, true);
        var player = Add<PlayerController>(Hero);
        player.Ground = ground;
        player.curveJumpDown = Linear();
        player.curveRosDie = Linear();
        player.Body = Obj("Body", Hero);
        // The body's collider starts disabled.
        Add<CircleCollider2D>(player.Body).enabled = false;
        player.HEAD = Obj("HEAD", Hero);
        Add<tk2dSprite>(player.HEAD);
        Add<tk2dSpriteAnimator>(player.HEAD).DefaultClip = "0_live";
        var head = Add<CircleCollider2D>(player.HEAD);
        head.isTrigger = true;
        head.radius = 0.4f;
        // The head's trigger circle sits 0.6 above the hero, while the weapon box sits 0.55 below.
        head.offset = new Vector2(0, 0.6f);
        Add<HeadController>(player.HEAD).Head = player.HEAD;
        player.WEAPON = Obj("WEAPON", Hero, 0, 0, "weapon");
        Add<tk2dSprite>(player.WEAPON);
        Box(player.WEAPON, 0.8f, 0.3f, true, -0.55f);
        Add<WeaponController>(player.WEAPON);
        cameraManager.Character = Hero.transform;

        // GAMEPLAY: its panels, the controls and the joystick.
        GameObject gameplay = Obj("GAMEPLAY");
        var gp = Add<GamePlayManager>(gameplay);
        GameObject gamemenu = Obj("GAMEMENU");
        gp.SpawnE = spawn;
        gp.GAMEMENU = gamemenu;
        gp.AllEnemy = AllEnemy;
        gp.ROOM_GOLD_SHOW = poolAll.ROOM_GOLD_SHOW;
        gp.UiScore = Obj("UiScore", gameplay);
        gm.txtScoreOnGame = Text("txtScoreOnGame", gp.UiScore, "0");
        gp.btnPause = Button("buttonPauseClick", gameplay, gameplay, "buttonPauseClick");
        gp.allMenu = Obj("allMenu", gameplay);
        gp.BgRestart = Obj("BgRestart", gp.allMenu);
        gp.menuLeft = Obj("menuLeft", gp.allMenu, -3.6f);
        Button("HomeClick", gp.menuLeft, gameplay, "HomeClick");
        gp.BgMusicOnGame = gm.BgMusicOnGame = Button("ButtonMusicClickOnGame", gp.menuLeft, gameManagerObject, "ButtonMusicClick").GetComponent<tk2dSprite>();
        gp.BgSoundOnGame = gm.BgSoundOnGame = Button("ButtonSoundClickOnGame", gp.menuLeft, gameManagerObject, "ButtonSoundClick").GetComponent<tk2dSprite>();
        gp.menuRight = Obj("menuRight", gp.allMenu, 3.6f);
        Button("ButtonReStartClick", gp.menuRight, gameplay, "ButtonReStartClick");
        gp.objPause = Obj("objPause", gp.allMenu);
        Text("txtPause", gp.objPause, "PAUSE");
        gp.ENDGAME = Obj("ENDGAME", gp.allMenu);
        // Hidden until the run ends.
        gp.ENDGAME.SetActive(false);
        gp.UiPanelEndGame = Obj("UiPanelEndGame", gp.ENDGAME, 0, 7);
        gp.txtScoreEndGame = gm.txtScoreEndGame = Text("txtScoreEndGame", gp.UiPanelEndGame);
        gm.txtBestScoreEndGame = Text("txtBestScoreEndGame", gp.UiPanelEndGame);
        // At x -8 this panel starts left of the view.
        gp.UiPanelContinues = Obj("UiPanelContinues", gp.ENDGAME, -8);
        Button("ContinuesCoint", gp.UiPanelContinues, gameplay, "ContinuesCoint");
        gp.ButtonNere = Button("ContinuesAds", gp.UiPanelContinues, gameplay, "ContinuesAds");
        gp.UiControl = Obj("UiControl", gameplay, 0, -5);
        // The arrows send only press and release messages, both to the hero. Click is empty. At x
        // 0.6 and 6.6 they sit near the two edges of the screen.
        Button("MoveLeft", gp.UiControl, Hero, "", "MoveLeftDown", "MoveLeftUp", 0.6f, 0.6f);
        Button("MoveRight", gp.UiControl, Hero, "", "MoveRightDown", "MoveRightUp", 6.6f, 0.6f);
        // The target is still null here because the joystick object does not exist until Button
        // makes it. It is pointed at that object below.
        GameObject joy = Button("JoyStick", gp.UiControl, null, "", "JoyDown", "JoyUp", 3.6f, 1);
        var joyStick = Add<JoyStick>(joy);
        Buttons["JoyStick"].sendMessageTarget = joy;
        joyStick.cam = tkCam;
        joyStick.isExacPos = true;
        // Matches the button's own position, x 3.6 and y 1.
        joyStick.oldPosJoy = new Vector3(3.6f, 1, 0);

        // GAMEMENU: the menu, the upgrade panel, the missions and the shop.
        GameObject firtly = Obj("FirtlyManager", gamemenu);
        var fm = Add<FirtlyManager>(firtly);
        fm.GAMEPLAY = gameplay;
        fm.SpawnE = spawn;
        fm.Character = Hero;
        fm.btnPause = gp.btnPause;
        fm.UiFirtUp = Obj("Logo", gamemenu).transform;
        fm.NotiAndScore = Obj("NotiAndScore", gamemenu);
        fm.TapToPlay = Button("TapToPlayClick", gamemenu, firtly, "TapToPlayClick");
        GameObject menu = Obj("UiAllMenu", gamemenu);
        fm.UiAllMenu = menu.transform;
        gm.txtBestScoreMenuGame = Text("txtBestScoreMenuGame", menu);
        gp.bgMusic = gm.BgMusic = Button("ButtonMusicClick", menu, gameManagerObject, "ButtonMusicClick").GetComponent<tk2dSprite>();
        gp.bgSound = gm.BgSound = Button("ButtonSoundClick", menu, gameManagerObject, "ButtonSoundClick").GetComponent<tk2dSprite>();
        Button("ButtonRate", menu, gameManagerObject, "ButtonRate");
        Button("ButtonShopClick", menu, firtly, "ButtonShopClick");
        Button("ButtonUpGradeClick", menu, firtly, "ButtonUpGradeClick");

        // At x 8 the upgrade panel starts just right of the view.
        fm.UiUpgrage = Obj("UiUpgrage", gamemenu, 8);
        var upgrade = Add<UpgradeManager>(fm.UiUpgrage);
        Button("UpgraBack", fm.UiUpgrage, firtly, "UpgraBack");
        GameObject rows = Obj("Rows", Obj("UpgradeList", fm.UiUpgrage));
        upgrade.allItemContent = rows.transform;
        // Six rows placed downward by y = 10 - 1.5i: row 1 at 8.5 and row 6 at 1.
        for (int i = 1; i <= 6; i++)
        {
            GameObject row = Obj(i.ToString(), rows, 0, 10 - i * 1.5f);
            var info = Add<infoSkill>(row);
            info.Unlock = Obj("Unlock", row);
            info.Lock = Obj("Lock", row);
            info.LevelSkill = Obj("LevelSkill", info.Unlock);
            // Five level sprites, whose names Show reads one character each.
            for (int l = 0; l < 5; l++) Add<tk2dSprite>(Obj("level" + (l + 1), info.LevelSkill));
            info.Price = Text("Price" + i, info.Unlock).gameObject;
            info.iconClock = Obj("iconClock", info.Unlock);
            info.Duration = Text("Duration" + i, info.Unlock);
            // The number keeps each row's button a separate key in Buttons. The click goes to the
            // row's own infoSkill.
            info.buttonUpGrade = Button("buttonUpgradeClick" + i, info.Unlock, row, "buttonUpgradeClick");
            Add<BoxCollider>(info.buttonUpGrade);
            info.BgButtonUpgrade = info.buttonUpGrade.GetComponent<tk2dSprite>();
        }

        Missions = Obj("Missions", gamemenu);
        var missions = Add<MissionStageManager>(Missions);
        missions.cam = tkCam;
        missions.GAMEMENU = gamemenu;
        missions.AllMission = Obj("AllMission", Missions);
        // Eight missions with no click target. Each has three stars set to a dark grey, which Show
        // counts as unlit.
        for (int i = 1; i <= 8; i++)
        {
            GameObject mission = Button("Mission" + i, missions.AllMission, null, "");
            Obj("Lock", mission);
            GameObject stars = Obj("Stars", mission);
            for (int s = 0; s < 3; s++) Add<tk2dSprite>(Obj("star" + (s + 1), stars)).color = new Color32(79, 79, 79, 255);
        }

        GameObject shop = Obj("Shop", gamemenu);
        var sm = Add<ShopManager>(shop);
        sm.Cam = tkCam;
        sm.Char = Hero;
        sm.curveFly = Linear();
        sm.bgShop = Obj("bgShop", shop);
        sm.Content = Obj("Content", sm.bgShop);
        sm.listItem = ShopItems = Obj("listItem", sm.Content);
        // Seven items from x 0.6 in steps of 2, so the last sits at 12.6, past the view. Each
        // item's sprite is set to its own index.
        for (int i = 0; i <= 6; i++)
        {
            GameObject item = Obj(i.ToString(), sm.listItem, 0.6f + i * 2, 7);
            Add<BoxCollider>(item);
            Add<tk2dSprite>(Obj("Sprite", item)).SetSprite(i);
        }
        Button("ButtonItemClick", sm.bgShop, shop, "ButtonItemClick");
        GameObject buy = Button("BuyItem", sm.bgShop, shop, "BuyItem");
        sm.ButtonBuyGra = buy.GetComponent<tk2dSprite>();
        sm.txtBuyItem = Text("txtBuyItem", buy);
        sm.iconGold = Obj("iconGold", buy);
        Button("BackButton", sm.bgShop, shop, "BackButton");
        sm.HEAD = Obj("ShopHEAD", sm.bgShop, 3.6f, 5);
        Add<tk2dSprite>(sm.HEAD);
        sm.WEAPON = Obj("ShopWEAPON", sm.bgShop, 3.6f, 4);
        Add<tk2dSprite>(sm.WEAPON);
        sm.bgBackToMenu = Add<tk2dSlicedSprite>(Obj("bgBackToMenu", shop));

        // The data loader, effects, powers, the zones that send enemies back, ads.
        var data = Add<GetDataFromDropbox>(Obj("GetDataFromDropbox"));
        data.PoolAll = pool.transform;
        data.isLoadLocal = isLoadLocal;

        var eff = Add<EffManager>(Obj("EffManager"));
        // Parked at 99,99, well off the field.
        eff.EffWepon = Obj("EffWepon", null, 99, 99, "eff");
        Box(eff.EffWepon, 3, 1, true);
        Add<tk2dSpriteAnimator>(eff.EffWepon);

        // Also parked at 99,99. Show treats x of 50 or more as no pickup on the field.
        GameObject skill = Obj("Skill", null, 99, 99);
        Add<tk2dSprite>(skill);
        Add<CircleCollider2D>(skill).isTrigger = true;
        var skills = Add<SkillController>(skill);
        skills.allEnemy = AllEnemy.transform;
        skills.SNOW = Obj("SNOW");
        // Parented to the camera, so the three falling objects (x 1.2, 3.6 and 6.0, y 8) are
        // placed relative to it.
        skills.SKILL4 = Obj("SKILL4", camera);
        for (int i = 0; i < 3; i++)
        {
            GameObject falling = Obj("Falling" + (i + 1), skills.SKILL4, 1.2f + i * 2.4f, 8);
            Add<tk2dSprite>(falling);
            Add<Skill5>(falling);
        }
        // A second hero, tagged weaponSkill rather than character, with its own head and weapon.
        // It uses the same layout as the hero.
        skills.SKILL3 = Obj("SKILL3", null, 3.6f, 7, "weaponSkill");
        Box(skills.SKILL3, 1, 1, true);
        var clone = Add<CharSkill>(skills.SKILL3);
        clone.AllEnemys = AllEnemy;
        clone.Ground = ground;
        clone.curveJumpDown = Linear();
        clone.curveRosDie = Linear();
        clone.Body = Obj("Body", skills.SKILL3);
        clone.HEAD = Obj("HEAD", skills.SKILL3);
        Add<tk2dSprite>(clone.HEAD);
        clone.WEAPON = Obj("WEAPON", skills.SKILL3, 0, 0, "weaponSkill");
        Add<tk2dSprite>(clone.WEAPON);
        Box(clone.WEAPON, 0.8f, 0.3f, true, -0.55f);

        // Three tall or wide triggers tagged destroyE, placed outside the view at left (-10),
        // right (17) and below (-3).
        Box(Obj("destroyE left", null, -10, 5, "destroyE"), 2, 30, true);
        Box(Obj("destroyE right", null, 17, 5, "destroyE"), 2, 30, true);
        Box(Obj("destroyE under", null, 3.6f, -3, "destroyE"), 60, 2, true);

        Add<AdmobManager>(Obj("AdmobManager"));
        Add<StartAppBackPlugin>(Obj("StartAppBackPlugin"));
        Add<splash>(Obj("splash"));
    }

    static void BuildPrefabs()
    {
        // Gold and Gem are built the same way, both tagged gold.
        foreach (string name in new[] { "Gold", "Gem" })
        {
            GameObject gold = Obj(name, null, 0, 0, "gold");
            Add<tk2dSprite>(gold);
            Add<Rigidbody2D>(gold);
            Box(gold, 0.3f, 0.3f, false);
            Add<Gold>(gold);
            Resources.Register("Prefabs/" + name, gold);
        }

        // Built before the enemies because the IronPig prefab holds a reference to it.
        GameObject bullet = Obj("BulletPig", null, 0, 0, "bulletpig");
        Box(bullet, 0.4f, 0.4f, true);
        Add<tk2dSpriteAnimator>(bullet);
        var bulletPig = Add<BulletPig>(bullet);
        bulletPig.curveFlyUp = AnimationCurve.Linear(0, 0, 1, 1);
        bulletPig.curveFlyDown = AnimationCurve.Linear(0, 0, 1, 1);
        Resources.Register("Prefabs/BulletPig", bullet);

        foreach (string kind in EnemyKinds)
        {
            GameObject enemy = Obj(kind, null, 0, 0, "enemy");
            Add<tk2dSprite>(enemy);
            Add<tk2dSpriteAnimator>(enemy).DefaultClip = "move";
            Add<Rigidbody2D>(enemy).bodyType = Flyers.Contains(kind) ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
            Box(enemy, 1, 1, false);
            Add<EnemyController>(enemy);
            switch (kind)
            {
                case "Pig": Add<Pig>(enemy); break;
                // Alpaca gets only the shared EnemyController.
                case "Alpaca": break;
                case "Bee": Add<Bee>(enemy).curveFly = Linear(); break;
                case "Bird": Add<Bird>(enemy).curveFly = Linear(); break;
                case "Buffalow": Add<Buffalow>(enemy); break;
                case "Chick": Add<Chick>(enemy); break;
                case "Cow": Add<Cow>(enemy); break;
                case "Crow": Add<Crow>(enemy); break;
                case "Owl": Add<Owl>(enemy); break;
                case "Vampire": Add<Vampire>(enemy); break;
                case "IronPig":
                    var ironPig = Add<IronPig>(enemy);
                    ironPig.BulletPos = Obj("BulletPos", enemy, 0, 0.6f).transform;
                    ironPig.Bullet = bullet;
                    break;
            }
            // Registered under the kind's name, the same name as its pool child.
            Resources.Register("Prefabs/" + kind, enemy);
        }
    }
}
