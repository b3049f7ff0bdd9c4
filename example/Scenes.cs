/*
 * Registers a builder for each scene with Host. Host.Load calls the builder while Awake is held
 * back, so fields set after AddComponent are already filled when the scripts wake. The builders
 * make objects through the small helpers here. Anything meant only to be copied goes through
 * Host.Prefab, which takes it out of every scene, so it neither wakes nor shows among the live
 * components until Instantiate clones it. Positions matter: the UI rays, the contacts between
 * boxes and what Host counts as on screen all follow the numbers given here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The game's four scenes, built with just the objects its scripts look up or are given and the
// inspector values a build would have. Art is blank: sprites and clips only have names and lengths.
public static class Scenes
{
    public static void Register()
    {
        Host.Register("Loading", Loading);
        Host.Register("FirstLoad", FirstLoad);
        Host.Register("Menu", Menu);
        Host.Register("GameScene", GameScene);
    }

    /// <summary>
    /// The parent is set before the local position, so x, y and z are relative to the parent; a
    /// null parent leaves them in world space.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Returns only the added component; reach the object through its gameObject. The new()
    /// constraint limits T to components with a parameterless constructor.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged") where T : Component, new() =>
        Obj(name, parent, x, y, z, tag).AddComponent<T>();

    static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each button also gets an Image. A null click adds no listener.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction click, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, x, y);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// Clips default to a length of 1 s.
    /// </summary>
    static AudioClip Clip(string name, float length = 1f) => new AudioClip { name = name, length = length };
    static Sprite Spr(string name) => new Sprite { name = name };

    /// <summary>
    /// Sizes are full widths, not half-extents. With trigger set, overlaps send OnTrigger messages
    /// instead of OnCollision in Host's contact pass.
    /// </summary>
    static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
    {
        var c = go.AddComponent<BoxCollider>();
        c.size = new Vector3(x, y, z);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// The 2D boxes are what the shop and equipment detectors' downward rays hit.
    /// </summary>
    static BoxCollider2D Box2D(GameObject go, float x, float y)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(x, y);
        return c;
    }

    /// <summary>
    /// Builds a template: the words and a destroyTime of 1.5 s go on the PopText script, with a
    /// popWords Text child. Each call makes a separate template.
    /// </summary>
    static GameObject PopText(string words)
    {
        var go = Obj("PopText");
        var p = go.AddComponent<PopText>();
        p.words = words;
        p.destroyTime = 1.5f;
        Txt("popWords", go.transform);
        return Host.Prefab(go);
    }

    /// <summary>
    /// This is called once in Loading for CN_Manager and once in GameScene for the in-game gift
    /// panel. Each caller therefore owns its own template. NoticeStr and ClickBtnIma have three
    /// entries each.
    /// </summary>
    static GameObject NoticePanel()
    {
        var go = Obj("NoticeUI");
        var n = go.AddComponent<JALRITIA_NoticeUI>();
        n.NoticeText = Txt("NoticeText", go.transform);
        n.JiFeiText = Txt("JiFeiText", go.transform, "资费 30 元");
        n.hwJiFeiText = Txt("hwJiFeiText", go.transform, "HW 资费 30 元");
        n.ClickBtn = Btn("ClickBtn", go.transform, null);
        n.CloseBtn = Btn("CloseBtn", go.transform, null);
        n.WBtn = Btn("WBtn", go.transform, null);
        n.GiftIma = Add<Image>("GiftIma", go.transform);
        n.NoticeStr = new[] { "公告一", "公告二", "公告三" };
        n.ClickBtnIma = new[] { Spr("next"), Spr("get"), Spr("buy") };
        return Host.Prefab(go);
    }

    /// <summary>
    /// Loading runs first. CN_Manager derives from the kept singleton base, so its object outlives
    /// this scene along with the notice template it refers to.
    /// </summary>
    static void Loading()
    {
        // The object must be named LorbetraPay, because the Android activity answers through
        // UnitySendMessage, which finds its receiver by this name.
        Obj("LorbetraPay").AddComponent<LorbetraPay>();
        Obj("CN_Manager").AddComponent<CN_Manager>().pfNotice = NoticePanel();
        var pop = Obj("PopUI");
        var ui = pop.AddComponent<JALRITIA_PopUI>();
        ui.okBtn = Btn("okBtn", pop.transform, null);
        ui.text = Txt("popText", pop.transform);
        Obj("CN_PopManager").AddComponent<CN_PopManager>().pfPop = Host.Prefab(pop);
        var bar = Obj("LoadingSlider");
        var load = bar.AddComponent<JALRITIA_LoadGame>();
        load.slider = bar.AddComponent<Slider>();
        // This is the scene the loader moves on to.
        load.NeedLoadSceneName = "FirstLoad";
    }

    /// <summary>
    /// Only the images and the progress Text that the loading script works with.
    /// </summary>
    static void FirstLoad()
    {
        Add<Image>("ktxx");
        var bar = Add<Image>("LoadBar");
        bar.gameObject.AddComponent<LoadMenu>();
        Txt("progress", bar.transform);
    }

    /// <summary>
    /// The Menu script gets its sprites, pop templates and clip here. The buttons below call its
    /// methods through listeners added at build time.
    /// </summary>
    static void Menu()
    {
        var cam = Obj("Main Camera", tag: "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        Add<AudioSource>("adBuy");
        var canvas = Obj("Canvas").transform;
        var m = Add<Menu>("Menu", canvas);
        m.on = Spr("on");
        m.off = Spr("off");
        m.buySuccessPref = PopText("购买成功");
        m.buyFailPref = PopText("购买失败");
        m.NoticeChangeFailPref = PopText("积分不足");
        m.adBuyClip = Clip("adBuy");

        // The shop: the detector's ray goes down onto the scrolled list, or onto "bottom" below it.
        var shop = Add<Image>("ShopBg", canvas);
        // The detector sits 200 above the list. Items are 300 wide and 400 apart, so in each 100
        // gap between them the ray falls through to the bottom strip, which lies at y -100 and is
        // 100000 wide.
        var sid = Add<ShopItemDetecter>("detectItem", shop.transform, 0, 200);
        sid.shopItemBg = Obj("shopList", shop.transform).transform as RectTransform;
        // A null price adds no price image, as for creditToGold.
        Image ShopItem(string name, string price, float x)
        {
            var item = Add<Image>(name, sid.shopItemBg, x);
            Box2D(item.gameObject, 300, 100);
            if (price != null) Add<Image>(price, item.transform);
            return item;
        }
        sid.six = ShopItem("sixItem", "6rmb", 0);
        sid.ten = ShopItem("tenItem", "10rmb", 400);
        sid.twenty = ShopItem("twentyItem", "20rmb", 800);
        // Only the twenty item has this second child.
        Add<Image>("heibao20rmb", sid.twenty.transform);
        sid.creditToGold = ShopItem("creditToGold", null, 1200);
        Box2D(Obj("bottom", shop.transform, 0, -100), 100000, 50);
        Txt("goldText", shop.transform);
        Txt("creditText", shop.transform);
        // Opening and closing take the panel's own Image as their argument.
        Btn("buyGold", shop.transform, m.BuyGold);
        Btn("closeShop", shop.transform, () => m.CloseUI(shop));
        Btn("ShopBt", canvas, () => m.OpenUI(shop));

        // The equipment, laid out lower than the shop so that neither ray meets the other's list.
        var equip = Add<Image>("EquipBg", canvas);
        // The shop list is at y 0 with its strip at -100. The equipment list is at -1000, with its
        // detector at -800 and its strip at -1100.
        var area = Obj("equipArea", equip.transform, 0, -1000).transform;
        var de = Add<DetectEquip>("detectItem_equip", area, 0, 200);
        de.equipItemBg = Obj("equipList", area).transform as RectTransform;
        // These items are 350 apart and 300 wide, so the gaps where the ray meets the bottom strip
        // are 50 wide.
        Image EquipItem(string name, float x)
        {
            var item = Add<Image>(name, de.equipItemBg, x);
            Box2D(item.gameObject, 300, 100);
            return item;
        }
        // Each item carries an icon and an hb image as children, and the pair is assigned to the
        // Menu's matching fields.
        de.gun = EquipItem("gun", 0);
        (m.gunicon, m.hbg) = (Add<Image>("gunicon", de.gun.transform), Add<Image>("hbg", de.gun.transform));
        de.sword = EquipItem("sword", 350);
        (m.swordicon, m.hbs) = (Add<Image>("swordicon", de.sword.transform), Add<Image>("hbs", de.sword.transform));
        de.shield = EquipItem("shield", 700);
        (m.sicon, m.hbsld) = (Add<Image>("sicon", de.shield.transform), Add<Image>("hbsld", de.shield.transform));
        de.jumper = EquipItem("jumper", 1050);
        (m.jicon, m.hbj) = (Add<Image>("jicon", de.jumper.transform), Add<Image>("hbj", de.jumper.transform));
        de.xuaqiao = EquipItem("xueqiao", 1400);
        (m.xqicon, m.hbxq) = (Add<Image>("xqicon", de.xuaqiao.transform), Add<Image>("hbxq", de.xuaqiao.transform));
        Box2D(Obj("bottom", area, 0, -100), 100000, 50);
        Txt("equip_goldText", equip.transform);
        Txt("equip_creditText", equip.transform);
        Add<Image>("nowUse", equip.transform);
        Btn("equip_buyBt", equip.transform, m.BuyEquip);
        Btn("equip_equipBt", equip.transform, m.EquipItem);
        Btn("closeEquip", equip.transform, () => m.CloseUI(equip));
        Btn("equip", canvas, () => m.OpenUI(equip));

        Add<Image>("snow_start", canvas);
        Add<Image>("snow", canvas).gameObject.AddComponent<SnowMove>();
        // The gold Text carries the script that updates it.
        Add<Text>("gold", canvas).gameObject.AddComponent<JALRITIA_UpdateGold>();
        var banner = Btn("banner", canvas, null);
        banner.gameObject.AddComponent<RawImage>();
        // The banner is a Button with a RawImage. Show lists it only once its texture is set.
        banner.gameObject.AddComponent<JALRITIA_UrlRIma>();

        // The lottery panel is made on the canvas each time it opens, and destroys itself when closed.
        var lottery = Add<JALRITIA_Lottery>("Lottery");
        var lt = lottery.transform;
        lottery.LotteryBtn = Btn("LotteryBtn", lt, null);
        lottery.ItemIma = Add<Image>("ItemIma", lt);
        lottery.ExplainText = Txt("ExplainText", lt);
        lottery.BackBtn = Btn("BackBtn", lt, null);
        lottery.HintUI = Obj("HintUI", lt);
        lottery.HintBtn = Btn("HintBtn", lottery.HintUI.transform, null);
        lottery.HintText = Txt("HintText", lottery.HintUI.transform);
        // Four sprites for the items.
        lottery.ItemSprite = new[] { Spr("item0"), Spr("item1"), Spr("item2"), Spr("item3") };
        lottery.ExplainStr = "每次抽奖随机获得一件物品";
        lottery.HintStr = "获得物品";
        lottery.ChangeAllTime = 3;
        // Only copies appear in the scene. Clone maps references inside the copied tree, so each
        // copy's buttons, texts and HintUI are its own children and not the template's.
        Host.Prefab(lottery.gameObject);

        Btn("start", canvas, m.StartGame);
        Btn("exit", canvas, m.ExitGame);
        Btn("soundBt", canvas, m.SoundControll);
        Btn("gift", canvas, m.ShowGiftAndAD);
        // Each tap clones the template under the canvas, so the copy wakes at once.
        Btn("lottery", canvas, () => Object.Instantiate(lottery.gameObject, canvas));
    }

    /// <summary>
    /// Spawned bodies get a Rigidbody and a cube box, so Host's contacts find them against the Map
    /// box. The tag is the same as the name, and the result is a template.
    /// </summary>
    static GameObject Body(string name, string tag, float size)
    {
        var go = Obj(name, tag: tag);
        go.AddComponent<Rigidbody>();
        Box(go, size, size, size);
        go.AddComponent<DetectMap>();
        return Host.Prefab(go);
    }

    /// <summary>
    /// GameScene holds the player, the sled, the touch controls and the spawners, all placed around
    /// the island.
    /// </summary>
    static void GameScene()
    {
        var cam = Obj("Main Camera", tag: "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        cam.AddComponent<CameraFollow>();

        // The island's top is at 27, just above the water height 26.8; the thin water tops lie beside it.
        Box(Obj("Map", null, 0, 22, 0, "Map"), 700, 10, 700);
        // The map, centred at 22 and 10 high, spans y 17 to 27 and x -350 to 350. The 1-thick
        // water boxes span y 19.5 to 20.5 and start at x 350 and -350, the island's edges.
        Box(Obj("WaterTop1", null, 550, 20, 0, "water"), 400, 1, 700, true);
        Box(Obj("WaterTop3", null, -550, 20, 0, "water"), 400, 1, 700, true);
        foreach (string name in new[] { "atkSound", "didi", "Penguin_SLP" }) Add<AudioSource>(name);
        // RootMotion is the only one of these sources given a clip.
        Add<AudioSource>("RootMotion").clip = Clip("footsteps");

        var player = Obj("Player", tag: "Player");
        var con = player.AddComponent<Controller>();
        var swim = player.AddComponent<Swimming>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        // The equipment objects are children, so they move with the player.
        con.gun = Obj("gun", player.transform);
        con.sword = Obj("sword", player.transform);
        con.sheild = Obj("shield", player.transform);
        // A 1-unit attack box 1.5 ahead along z.
        var atk = Obj("atkCollider", player.transform, 0, 0, 1.5f);
        Box(atk, 1, 1, 1);
        atk.AddComponent<PenguinAtk>();
        // Five spawn points at y 27.9, 0.9 above the island's top: one at the centre and four 20
        // away along x and z.
        con.startPos = new[] { (0, 0), (20, 0), (0, 20), (-20, 0), (0, -20) }.Select(p => Obj("startPos", null, p.Item1, 27.9f, p.Item2).transform).ToArray();
        con.on = Spr("on");
        con.off = Spr("off");
        con.gotoshop = PopText("请先到商店购买");
        (con.get, con.flyPenguin, con.flyHaiShi, con.jumperSound, con.mood) = (Clip("get"), Clip("flyPenguin"), Clip("flyHaiShi"), Clip("jumper"), Clip("mood"));
        (con.stone, con.pLaugh, con.bomb, con.atk, con.didi) = (Clip("stone"), Clip("pLaugh"), Clip("bomb"), Clip("atk"), Clip("didi"));
        swim.jumpSound = Clip("jump");
        swim.toucgWaterSound = Clip("touchWater");
        var jumper = Obj("jumper", tag: "jumper");
        // The jumper template carries a 2 x 0.5 x 2 box tagged jumperin on a child.
        Box(Obj("jumperin", jumper.transform, tag: "jumperin"), 2, 0.5f, 2);
        con.jumper = Host.Prefab(jumper);

        // The sled's 1-high box spans y 27 to 28, so it meets the map's top at 27. Host counts
        // faces that touch as overlapping, and the sled's Rigidbody makes the pair report.
        var sled = Obj("sled", null, 10, 27.5f, 10, "car");
        var car = sled.AddComponent<VeicleControll>();
        car.pop = PopText("雪橇已重置");
        car.downCarSound = Clip("downCar");
        sled.AddComponent<AudioSource>().clip = Clip("engine");
        sled.AddComponent<Rigidbody>();
        Box(sled, 2, 1, 3);
        // The drive position sits 0.5 above the sled's centre, and the reset point lies 20 further
        // along z.
        Obj("drivePos", sled.transform, 0, 0.5f);
        Obj("reset", null, 10, 27.5f, 30);

        var canvas = Obj("Canvas").transform;
        // ETCInput finds these buttons through GameObject.Find, so their names are the ones the
        // game's scripts ask for.
        foreach (string name in new[] { "runBt", "atkBt", "jumpBt", "jumperBtw", "callCar", "up", "down", "DriveBt", "DownCar" })
            Add<ETCButton>(name, canvas);
        // While a mask Button under callCar or jumperBtw can be tapped, that ETC button is not
        // pressable, and Host.Hold on it taps the mask instead.
        con.carMask = Btn("carMask", GameObject.Find("callCar").transform, null);
        con.jumperMask = Btn("jumperMask", GameObject.Find("jumperBtw").transform, null);
        ETCJoystick Stick(string name, string thumb, Transform target, float speed)
        {
            var js = Add<ETCJoystick>(name, canvas);
            js.gameObject.AddComponent<Image>();
            js.thumb = Add<Image>(thumb, js.transform).rectTransform;
            js.target = target;
            js.speed = speed;
            return js;
        }
        // The player moves 3 units a second and the sled 8 along the thumb's direction.
        Stick("moveJoyStick", "moveThumb", player.transform, 3);
        Stick("CarJS", "carThumb", sled.transform, 8);

        Add<Image>("WaitSpawn", canvas);
        Add<Image>("waitProgress", GameObject.Find("WaitSpawn").transform);
        var gsc = Add<GameSceneController>("GameSceneController");
        gsc.golds = Txt("golds", canvas);
        gsc.credits = Txt("credits", canvas);
        gsc.giftInGame = NoticePanel();

        // resume and back are children of pauseBG, so hiding the panel also makes them untappable.
        con.pauseBG = Add<Image>("pauseBG", canvas);
        Btn("pause", canvas, con.Pause);
        Btn("resume", con.pauseBG.transform, con.Resume);
        Btn("back", con.pauseBG.transform, con.BackToMenu);
        con.soundControll = Btn("sound", canvas, con.SoundControllInGame);
        Btn("gift", canvas, con.ShowGiftAndAD);

        // The spawners fill the island around its centre.
        var centre = Obj("centre", null, 0, 28, 0).transform;
        var spawners = Obj("Spawners");
        // All spawners share one object. Each gets a template with a matching tag: 2-unit boxes
        // for bld and 1-unit boxes for a1 and a2.
        var s1 = spawners.AddComponent<Spawner>();
        (s1.bld1, s1.t) = (Body("bld1", "bld1", 2), centre);
        var s2 = spawners.AddComponent<Spaner2>();
        (s2.bld2, s2.t) = (Body("bld2", "bld2", 2), centre);
        var s3 = spawners.AddComponent<Spawner3>();
        (s3.bld3, s3.t) = (Body("bld3", "bld3", 2), centre);
        var s4 = spawners.AddComponent<Spawner4>();
        (s4.bld4, s4.t) = (Body("bld4", "bld4", 2), centre);
        var s5 = spawners.AddComponent<Spawner5>();
        (s5.bld5, s5.t) = (Body("bld5", "bld5", 2), centre);
        var a1 = spawners.AddComponent<SpawnA1>();
        (a1.anm1, a1.t) = (Body("a1", "a1", 1), centre);
        var a2 = spawners.AddComponent<SpawmA2>();
        (a2.anm2, a2.t) = (Body("a2", "a2", 1), centre);
        // The bomb's box and body are on the bld6 child. Contact messages go to that child's
        // scripts, not to the parent's Bomber.
        var bomb = Obj("bomb");
        bomb.AddComponent<Bomber>();
        var charge = Obj("bld6", bomb.transform, tag: "bld6");
        Box(charge, 1, 1, 1);
        charge.AddComponent<Rigidbody>();
        var s6 = spawners.AddComponent<Spawner6>();
        (s6.bld6, s6.t) = (Host.Prefab(bomb), centre);
        // The p1 template carries the ragdoll script and an Animator, with a body child that has a
        // Rigidbody and a 1 x 2 x 1 box.
        var person = Obj("p1", tag: "rdCollider");
        person.AddComponent<RagDollControll>();
        person.AddComponent<Animator>();
        var limb = Obj("body", person.transform);
        limb.AddComponent<Rigidbody>();
        Box(limb, 1, 2, 1);
        var p1 = spawners.AddComponent<SpawnP1>();
        (p1.p1, p1.t) = (Host.Prefab(person), centre);
        // The gold's trigger box sends OnTrigger messages instead of collisions.
        var gold = Obj("gold", tag: "gold");
        gold.AddComponent<GoldRot>();
        Box(gold, 1, 1, 1, true);
        spawners.AddComponent<GoldSpawner>().gold = Host.Prefab(gold);
    }
}
