/*
 * These tests cover the messages between the program and the Android side, through the LorbetraPay
 * object, and the pop-up panels opened from the Menu. Flags are sent with Host.Send before a scene
 * opens, and Game.Pay installs an Activity that records each call and answers pay requests as paid
 * or unpaid. The notice, lottery and pop panels are found by their clone names and are expected to
 * be destroyed once they close.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NoticeAndAndroidTests
{
    static void ShowNotices() => Host.Send("LorbetraPay", "javaToU3d_isShowNotice", "1");

    [Fact]
    public void GiftAsksPayPoint100AndShowsNoticeWhenAllowed()
    {
        Game.Start("Menu");
        var pay = Game.Pay();
        Game.Tap("gift");
        Assert.Equal("u3dToJava_msg 100", pay.calls.Single());
        // With the default flags no notice opens; sending isShowNotice and isHeiBao as "1" before
        // the Menu opens makes one appear at start.
        Assert.Null(GameObject.Find("NoticeUI(Clone)"));
        Game.Start("Menu", () => { ShowNotices(); Host.Send("LorbetraPay", "javaToU3d_isHeiBao", "1"); });
        Assert.NotNull(GameObject.Find("NoticeUI(Clone)"));
    }

    [Fact]
    public void NoticePanelStepsToTheGiftAndClosesUnpaid()
    {
        Game.Start("Menu", ShowNotices);
        var pay = Game.Pay();
        // The unpaid activity set just before makes the closing pay request fail.
        CN_Manager.ShowNotice(-1);
        var ui = Game.Find<JALRITIA_NoticeUI>("NoticeUI(Clone)");
        string first = ui.NoticeText.text;
        Assert.Contains(first, ui.NoticeStr);
        // Each ClickBtn tap steps on: a different notice text, then the gift image with the text
        // hidden, then a pay request for point 90 that, unpaid, closes the panel.
        Game.Tap("ClickBtn");
        Assert.NotEqual(first, ui.NoticeText.text);
        Game.Tap("ClickBtn");
        Assert.Equal((true, false), (ui.GiftIma.gameObject.activeInHierarchy, ui.NoticeText.gameObject.activeInHierarchy));
        Game.Tap("ClickBtn");
        Host.Frame();
        Assert.Equal("u3dToJava_msg 90", pay.calls.Last());
        Assert.False(ui);
    }

    [Fact]
    public void NoticeCallbacksRunBeforeClosing()
    {
        Game.Start("Menu", ShowNotices);
        var got = new List<string>();
        JALRITIA_NoticeUI Open()
        {
            CN_Manager.ShowNotice(-1);
            var panel = Game.Find<JALRITIA_NoticeUI>("NoticeUI(Clone)");
            // The second SetCallBack passes null for the fail callback; the test expects the fail
            // callback from the first call still to run later.
            panel.SetCallBack(() => got.Add("ok"), () => got.Add("fail"));
            panel.SetCallBack(() => got.Add("ok"), null);
            return panel;
        }
        var ui = Open();
        ui.IsHuaWei();
        // After IsHuaWei the alternative price text shows in place of the usual one and WBtn
        // cannot be pressed.
        Assert.Equal((true, false, false), (ui.hwJiFeiText.gameObject.activeInHierarchy, ui.JiFeiText.gameObject.activeInHierarchy, ui.WBtn.interactable));
        // A paid activity makes ClickBtn's pay succeed, so only "ok" is added.
        Game.Pay(true);
        Game.Tap("ClickBtn");
        Host.Frame();
        Assert.Equal(new[] { "ok" }, got);
        Assert.False(ui);
        ui = Open();
        ui.IsGift();
        // Closing the gift panel by CloseBtn runs the fail callback and removes the panel.
        Game.Tap("CloseBtn");
        Host.Frame();
        Assert.Equal(new[] { "ok", "fail" }, got);
        Assert.False(ui);
    }

    [Fact]
    public void GetGoldGrantsByItsTable()
    {
        Game.Start("Menu");
        // Each row is a pay point id, the golds it adds and the hasBuy key it sets to "true": 0, 1
        // and 2 add 100, 200 and 500, 100 adds 700, 95 and the unknown 5 add nothing, and 96 to 99
        // each unlock an item.
        var table = new[] { ("0", 100, ""), ("1", 200, ""), ("2", 500, ""), ("95", 0, ""), ("96", 0, "hasBuyGun"), ("97", 200, "hasBuyShield"), ("98", 200, "hasBuyXueqiao"), ("99", 200, "hasBuyJumper"), ("100", 700, ""), ("5", 0, "") };
        foreach (var (id, golds, bought) in table)
        {
            int before = Game.Golds;
            Host.Send("LorbetraPay", "javaToU3d_GetGold", id);
            Assert.Equal(golds, Game.Golds - before);
            if (bought != "") Assert.Equal("true", PlayerPrefs.GetString(bought));
        }
        // The table as a whole must leave DT at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("DT"));
    }

    [Fact]
    public void AndroidAnswersRunCallbacksAndSwitchesTakeEffect()
    {
        Game.Start("Menu");
        AndroidJavaClass.currentActivity = new AndroidJavaObject();
        var pay = LorbetraPay.Instance;
        var got = new List<string>();
        // The answer "fail" runs the fail callback, and "done", like any other answer here, runs
        // the ok callback.
        pay.u3dToJava_msg("90", () => got.Add("ok"), () => got.Add("fail"));
        Host.Send("LorbetraPay", "javaToU3d_back", "fail");
        Host.Send("LorbetraPay", "javaToU3d_back", "done");
        Assert.Equal(new[] { "fail", "ok" }, got);
        foreach (string flag in new[] { "isHeiBao", "isShowShop", "isShowNotice", "isShowAD", "isShenHeBao" })
            Host.Send("LorbetraPay", "javaToU3d_" + flag, "1");
        Assert.Equal("1 1 1 1 1", string.Join(" ", pay.isHeiBao, pay.isShowShop, pay.isShowNotice, pay.isShowAD, pay.isShenHeBao));
        // With every flag set to 1 the request for point 0 runs its callback at once and marks
        // isBuy.
        pay.u3dToJava_msg("0", () => got.Add("review"), null);
        Assert.Equal(("review", true), (got.Last(), pay.isBuy));
        Host.Send("LorbetraPay", "javaToU3d_isShowLog", "0");
        // InitEnd is sent after isShowLog "0", and logging is then off.
        Host.Send("LorbetraPay", "javaToU3d_InitEnd", "");
        Assert.False(Debug.unityLogger.logEnabled);
    }

    [Fact]
    public void BannerShowsDownloadedImagesInTurn()
    {
        Game.Start("Menu");
        Assert.Null(GameObject.Find("banner"));
        string a = Path.GetTempFileName(), b = Path.GetTempFileName();
        File.WriteAllBytes(a, new byte[] { 1 });
        File.WriteAllBytes(b, new byte[] { 2 });
        Activity pay = null;
        Game.Start("Menu", () =>
        {
            Host.Send("LorbetraPay", "javaToU3d_isShowNT", "1");
            // The url list is split on '|' with empty parts dropped, leaving three urls, the last
            // a missing file.
            Host.Send("LorbetraPay", "javaToU3d_setUrl", "file://" + a + "||file://" + b + "|file:///no/such/file|");
            pay = Game.Pay();
        });
        Assert.Equal(3, LorbetraPay.Instance.ImaUrl.Count);
        var banner = Game.Find<RawImage>("banner");
        // Each test file holds one byte, 1 or 2, so the first byte of the shown texture tells
        // which image is up.
        int Shown() => ((Texture2D)banner.texture).bytes[0];
        var seen = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            Host.Frame();
            seen.Add(Shown());
            Game.Tap("banner");
        }
        // After the missing third image the banner keeps showing image 2, then wraps to image 1.
        Assert.Equal(new[] { 1, 2, 2, 1 }, seen);
        // Substring(10) drops the 10-character prefix "u3dToJava_", leaving the Android method
        // name and the banner index.
        Assert.Equal(new[] { "showUrl 0", "clickUrl 0", "showUrl 1", "clickUrl 1", "showUrl 2" }, pay.calls.Take(5).Select(c => c.Substring(10)));
    }

    [Fact]
    public void LotteryFlashesForItsTimeThenHints()
    {
        Game.Start("Menu");
        Game.Tap("lottery");
        Host.Frame();
        var lottery = Game.Find<JALRITIA_Lottery>("Lottery(Clone)");
        Assert.False(lottery.HintUI.activeInHierarchy);
        string Shown() => "获得物品 " + System.Array.IndexOf(lottery.ItemSprite, lottery.ItemIma.sprite);
        Game.Tap("LotteryBtn");
        // A second LotteryBtn tap and a BackBtn tap during the draw are both expected to be
        // ignored, leaving the panel open.
        Host.Run(2.5f);
        Game.Tap("LotteryBtn");
        Game.Tap("BackBtn");
        Host.Frame();
        Assert.True(lottery && lottery.ItemIma.sprite != null);
        Host.Run(1);
        // The hint appears after about 3.5 s in all and names the index of the sprite shown.
        Assert.True(lottery.HintUI.activeInHierarchy);
        Assert.Equal(Shown(), lottery.HintText.text);
        Game.Tap("LotteryBtn");
        Host.Run(2.5f);
        Game.Tap("BackBtn");
        Host.Frame();
        Assert.True(lottery);
        Host.Run(1);
        Assert.Equal(Shown(), lottery.HintText.text);
        // HintBtn closes the panel, and the lottery button can open a new one afterwards.
        Game.Tap("HintBtn");
        Host.Frame();
        Assert.False(lottery);
        Game.Tap("lottery");
        Host.Frame();
        Assert.True(Game.Find<JALRITIA_Lottery>("Lottery(Clone)"));
    }

    [Fact]
    public void MessagePopShowsTextUntilOk()
    {
        Game.Start("Menu");
        var pops = CN_PopManager.Instance;
        pops.ShowPop("你好");
        var pop = Game.Find<JALRITIA_PopUI>("PopUI(Clone)");
        Assert.Equal("你好", pop.text.text);
        Host.Frame();
        Game.Tap("okBtn");
        Host.Frame();
        Assert.False(pop);
        // An empty text opens no pop.
        pops.ShowPop("");
        Host.Frame();
        Assert.Null(GameObject.Find("PopUI(Clone)"));
        // Given a canvas, the pop is parented to it.
        pops.ShowPop("在画布上", GameObject.Find("Canvas").AddComponent<Canvas>());
        Assert.Equal("Canvas", GameObject.Find("PopUI(Clone)").transform.parent.name);
        // A prefab without a PopUI component yields no pop object.
        pops.pfPop = Host.Prefab(new GameObject("plain"));
        pops.ShowPop("没有脚本");
        Assert.Null(GameObject.Find("plain(Clone)"));
    }

    [Fact]
    public void TextPopRisesAndGoes()
    {
        Game.Start("Menu");
        var pop = Object.Instantiate(Game.Find<Menu>("Menu").buySuccessPref);
        Host.Frame();
        var words = pop.transform.GetComponentInChildren<Text>();
        Assert.Equal("购买成功", words.text);
        Host.Run(1);
        // The text rises about 100 units in its first second and is destroyed by 1.6 s.
        Assert.InRange(words.rectTransform.anchoredPosition.y, 99, 103);
        Host.Run(0.6f);
        Assert.False(pop);
    }
}
