/*
 * These tests follow the start-up path from Loading through FirstLoad to the Menu, then the Menu's
 * buttons, shop and equipment lists and purchases. Lists are scrolled with Host.Drag and read
 * after a frame, and money, bought items and the equipped item are read back from PlayerPrefs. A
 * Host.Tap that returns non-null marks a button that cannot be tapped, which is how hidden buttons
 * are checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartAndMenuTests
{
    [Fact]
    public void LoadingBarCreepsAndFirstLoadWaitsForInit()
    {
        Scenes.Register();
        Host.Reset();
        // The Activity is installed before Loading opens so the load can start, but no InitEnd is
        // sent until the bar is full.
        AndroidJavaClass.currentActivity = new Activity();
        Host.Load("Loading");
        Host.Run(1);
        var slider = Game.Find<Slider>("LoadingSlider");
        // The bar is between 50 and 70 after 1 s and full at 3 s, yet the scene changes only after
        // InitEnd.
        Assert.InRange(slider.value, 50, 70);
        Host.Run(2);
        Assert.Equal((100f, "Loading"), (slider.value, Game.Scene));
        Host.Send("LorbetraPay", "javaToU3d_InitEnd", "");
        Host.Frame();
        Assert.Equal("FirstLoad", Game.Scene);
    }

    [Fact]
    public void LoadingWithoutSceneNameStays()
    {
        Scenes.Register();
        Host.Reset();
        Host.Load("Loading");
        // With an empty scene name the bar stays at 0 and the scene never changes.
        Game.Find<JALRITIA_LoadGame>("LoadingSlider").NeedLoadSceneName = "";
        Host.Run(3);
        Assert.Equal((0f, "Loading"), (Game.Find<Slider>("LoadingSlider").value, Game.Scene));
    }

    [Fact]
    public void SplashThenLoadingBarThenMenu()
    {
        Game.Start("FirstLoad");
        var ktxx = GameObject.Find("ktxx").transform;
        // The splash ktxx is shown until 2.4 s and hidden by 2.6 s; the progress text then reads 1
        // to 99 percent.
        Host.Run(2.4f);
        Assert.Equal(Vector3.one, ktxx.localScale);
        Host.Run(0.2f);
        Assert.Equal(Vector3.zero, ktxx.localScale);
        Host.Run(1);
        Assert.Matches("^[1-9][0-9]?%$", Game.Find<Text>("progress").text);
        Host.Run(2);
        // The Menu opens between 5.6 s and 7.6 s from the start of FirstLoad.
        Assert.Equal("FirstLoad", Game.Scene);
        Host.Run(2);
        Assert.Equal("Menu", Game.Scene);
    }

    [Fact]
    public void StartButtonFlashesSnowAndOpensTheGame()
    {
        Game.Start("Menu");
        Game.Tap("start");
        // Start first shows the snow effect at full scale, and GameScene is open within 0.2 s.
        Assert.Equal(Vector3.one, GameObject.Find("snow_start").transform.localScale);
        Host.Run(0.2f);
        Assert.Equal("GameScene", Game.Scene);
    }

    [Fact]
    public void SoundButtonTogglesVolumeAndSprite()
    {
        Game.Start("Menu");
        var image = Game.Find<Image>("soundBt");
        Game.Tap("soundBt");
        Assert.Equal((0f, "off"), (AudioListener.volume, image.sprite.name));
        Game.Tap("soundBt");
        Assert.Equal((1f, "on"), (AudioListener.volume, image.sprite.name));
    }

    [Fact]
    public void ShopButtonShowsWhenAllowedAndPanelsOpenAndClose()
    {
        Game.Start("Menu");
        // Without isShowShop the shop button cannot be tapped.
        Assert.NotNull(Host.Tap("ShopBt"));
        Game.Start("Menu", () => Host.Send("LorbetraPay", "javaToU3d_isShowShop", "1"));
        foreach (var (panel, open, close) in new[] { ("ShopBg", "ShopBt", "closeShop"), ("EquipBg", "equip", "closeEquip") })
        {
            var t = GameObject.Find(panel).transform;
            // A closed panel sits at x 3000 and an open one at the origin; after closing, the
            // close button can no longer be tapped.
            Assert.Equal(3000, t.localPosition.x);
            Game.Tap(open);
            Assert.Equal(Vector3.zero, t.localPosition);
            Game.Tap(close);
            Assert.Equal(3000, t.localPosition.x);
            Assert.NotNull(Host.Tap(close));
        }
    }

    [Fact]
    public void ShopListSelectsTheItemUnderTheDetector()
    {
        Game.Start("Menu");
        var sid = Game.Find<ShopItemDetecter>("detectItem");
        // Each drag x puts one item under the detector: -400 gives "10", -800 "20", -1200 the
        // credit exchange and 0 "6", and the selected item grows to scale 1.3.
        foreach (var (x, type, item) in new[] { (-400, "10", "tenItem"), (-800, "20", "twentyItem"), (-1200, "ctg", "creditToGold"), (0, "6", "sixItem") })
        {
            Host.Drag("shopList", x, 0);
            Host.Frame();
            Assert.Equal(type, sid.shopItemType);
            Assert.Equal(1.3f, GameObject.Find(item).transform.localScale.x);
        }
        Assert.Equal(1f, GameObject.Find("creditToGold").transform.localScale.x);
        // At -200, between two items, nothing is selected and the last item shrinks back to 1.
        Host.Drag("shopList", -200, 0);
        Host.Frame();
        Assert.Equal("none", sid.shopItemType);
        Assert.Equal(1f, GameObject.Find("sixItem").transform.localScale.x);
        // Drags of 1700 either way overshoot the list, and the list returns to x 0.
        foreach (int x in new[] { 1700, -1700 })
        {
            Host.Drag("shopList", x, 0);
            Host.Frame();
            Assert.Equal(0, sid.shopItemBg.anchoredPosition.x);
        }
    }

    [Fact]
    public void BuyingGoldsWithTheStandInEndsUnpaid()
    {
        Game.Shop();
        Game.Tap("buyGold");
        Host.Frame();
        Assert.Equal((0, null, false), (Game.Golds, Game.Pop(), LorbetraPay.Instance.isBuy));
    }

    [Fact]
    public void PaidGoldsFollowThePayPointTableAndPriceTags()
    {
        foreach (string heiBao in new[] { "0", "1" })
        {
            // With isHeiBao "0" the three gold items ask for pay points 0, 1 and 2; with "1" all
            // ask for point 2, yet the golds added stay 100, 200 and 500.
            Game.Shop(() => Host.Send("LorbetraPay", "javaToU3d_isHeiBao", heiBao));
            var pay = Game.Pay(true);
            var got = new[] { 0, -400, -800 }.Select(x =>
            {
                Host.Drag("shopList", x, 0);
                Host.Frame();
                int before = Game.Golds;
                Game.Tap("buyGold");
                return pay.calls.Last() + " +" + (Game.Golds - before);
            });
            string[] want = heiBao == "0" ? new[] { "0 +100", "1 +200", "2 +500" } : new[] { "2 +100", "2 +200", "2 +500" };
            Assert.Equal(want.Select(w => "u3dToJava_msg " + w), got.ToArray());
            Assert.Equal(("购买成功", true), (Game.Pop(), LorbetraPay.Instance.isBuy));
            float tag = heiBao == "0" ? 1 : 0;
            // Only one set of price tags shows: the three normal ones at scale 1 when isHeiBao is
            // "0", the heibao20rmb one otherwise.
            Assert.Equal(new[] { tag, tag, tag, 1 - tag }, new[] { "6rmb", "10rmb", "20rmb", "heibao20rmb" }.Select(n => GameObject.Find(n).transform.localScale.x));
        }
    }

    [Fact]
    public void CreditsExchangeForGoldsOnlyWhenEnough()
    {
        Game.Shop();
        PlayerPrefs.SetInt("Credits", 150);
        Host.Drag("shopList", -1200, 0);
        Host.Frame();
        // Exchanging takes 100 credits for 10 golds: 150 leaves 50, and a second try with 50 is
        // refused with no change.
        Game.Tap("buyGold");
        Assert.Equal((50, 10, "购买成功"), (Game.Credits, Game.Golds, Game.Pop()));
        // Two seconds pass between taps, likely so the first pop text is gone before the second is
        // read.
        Host.Run(2);
        Game.Tap("buyGold");
        Assert.Equal((50, 10, "积分不足"), (Game.Credits, Game.Golds, Game.Pop()));
    }

    [Fact]
    public void EquipListShowsBuyOrEquipButton()
    {
        Game.Start("Menu");
        var de = Game.Find<DetectEquip>("detectItem_equip");
        var buy = GameObject.Find("equip_buyBt").transform;
        var use = GameObject.Find("equip_equipBt").transform;
        Host.Drag("equipList", -350, 0);
        Host.Frame();
        // At -350 the sword is under the detector; while it is not bought only the buy button
        // shows, and setting hasBuySword swaps to the equip button on the next frame.
        Assert.Equal(("sword", 1f, 0f), (de.equipItemType, buy.localScale.x, use.localScale.x));
        PlayerPrefs.SetString("hasBuySword", "true");
        Host.Frame();
        Assert.Equal((0f, 1f), (buy.localScale.x, use.localScale.x));
        Host.Drag("equipList", -175, 0);
        Host.Frame();
        // Between items neither button shows.
        Assert.Equal(("none", 0f, 0f), (de.equipItemType, buy.localScale.x, use.localScale.x));
        Host.Drag("equipList", -1700, 0);
        Host.Frame();
        Assert.Equal(0, de.equipItemBg.anchoredPosition.x);
    }

    [Fact]
    public void EquipmentCostsGoldsOnce()
    {
        Game.Start("Menu");
        Game.Tap("equip");
        var items = new[] { ("Gun", 650, "gunicon", "hbg"), ("Sword", 500, "swordicon", "hbs"), ("Shield", 400, "sicon", "hbsld"), ("Jumper", 200, "jicon", "hbj"), ("Xueqiao", 350, "xqicon", "hbxq") };
        for (int i = 0; i < items.Length; i++)
        {
            var (key, price, icon, bought) = items[i];
            // Item i sits at -350 * i in the list; one gold short of the price fails with nothing
            // changed, and the exact price succeeds, leaving 0 golds.
            Host.Drag("equipList", -350 * i, 0);
            Host.Frame();
            PlayerPrefs.SetInt("Golds", price - 1);
            Game.Tap("equip_buyBt");
            Assert.Equal((price - 1, "", "购买失败"), (Game.Golds, PlayerPrefs.GetString("hasBuy" + key), Game.Pop()));
            Host.Run(2);
            PlayerPrefs.SetInt("Golds", price);
            Game.Tap("equip_buyBt");
            Host.Frame();
            Assert.Equal((0, "true", "购买成功"), (Game.Golds, PlayerPrefs.GetString("hasBuy" + key), Game.Pop()));
            // Once bought the item's icon hides and its bought mark shows.
            Assert.Equal((0f, 1f), (GameObject.Find(icon).transform.localScale.x, GameObject.Find(bought).transform.localScale.x));
            PlayerPrefs.SetInt("Golds", 1000);
            // Buying again with 1000 golds must cost nothing, since the item is already bought.
            Game.Find<Menu>("Menu").BuyEquip();
            Assert.Equal(1000, Game.Golds);
            Host.Run(2);
        }
    }

    [Fact]
    public void EquippedItemIsMarkedAndWornInTheGame()
    {
        Game.Start("Menu");
        Game.Tap("equip");
        PlayerPrefs.SetString("hasBuySword", "true");
        Host.Drag("equipList", -350, 0);
        Host.Frame();
        Game.Tap("equip_equipBt");
        // Equipping stores NowEquip and moves the nowUse mark under the sword item, where it still
        // is after the Menu reloads.
        Assert.Equal(("sword", "sword"), (PlayerPrefs.GetString("NowEquip"), GameObject.Find("nowUse").transform.parent.name));
        SceneManager.LoadScene("Menu");
        Host.Run(0.1f);
        Assert.Equal("sword", GameObject.Find("nowUse").transform.parent.name);
        SceneManager.LoadScene("GameScene");
        Host.Run(0.1f);
        var con = Game.Player.GetComponent<Controller>();
        // In GameScene the player wears only the sword, not the gun or shield.
        Assert.Equal((false, true, false), (con.gun.activeInHierarchy, con.sword.activeInHierarchy, con.sheild.activeInHierarchy));
    }

    [Fact]
    public void MoneyTextsFollowPlayerPrefs()
    {
        Game.Start("Menu");
        PlayerPrefs.SetInt("Golds", 42);
        PlayerPrefs.SetInt("Credits", 7);
        Host.Frame();
        var names = new[] { "goldText", "creditText", "equip_goldText", "equip_creditText", "gold" };
        // Every money text in the Menu shows the PlayerPrefs values after one frame.
        Assert.Equal(new[] { "42", "7", "42", "7", "42" }, names.Select(n => Game.Find<Text>(n).text));
    }

    [Fact]
    public void ExitEndsTheProgramThroughTheAndroidSide()
    {
        Game.Start("Menu");
        Game.Tap("exit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void SnowFallsAndStartsAgainAtTheTop()
    {
        Game.Start("Menu");
        var snow = GameObject.Find("snow").transform;
        Host.Run(1);
        // Snow falls about 50 units in one second; moved to -1999, it is back at 2000 within two
        // frames of 1/60 s.
        Assert.InRange(snow.localPosition.y, -52, -49);
        snow.localPosition = new Vector3(0, -1999, 0);
        Host.Run(2 / 60f);
        Assert.Equal(2000, snow.localPosition.y);
    }
}
