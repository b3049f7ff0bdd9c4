/*
 * Drives a main-menu screen: Start looks up the UI objects it needs by name, sets up which price
 * images and shop button show from flags on LorbetraPay.Instance, and moves the shop and equipment
 * panels offscreen. Buttons call the public methods to start or quit, toggle sound, open or close
 * panels, buy gold and buy or equip items. Currency balances go through ALNOZO, and which items
 * are owned or equipped is kept in PlayerPrefs string keys. Update re-reads that state every frame
 * to refresh the balance labels, the owned/unowned icons and where the "now using" marker sits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;

public class Menu : MonoBehaviour {

    /// <summary>
    /// Private UI references, all filled in Start, so no other method may run before Start.
    /// </summary>
    Image snow_start, snow_ad, rmb6, rmb10, rmb20, heibaoRmb20, ShopBg, equipBg;
    Button  soundBt, equipBt, shopBt;
    public Sprite on, off;
    /// <summary>
    /// Chooses which branch SoundControll takes and which of the on/off sprites the sound button
    /// shows.
    /// </summary>
    bool isSoundOn = true;
    Text shopGold, shopCredits, equip_goldText, equip_creditText;
    ShopItemDetecter sid;
    DetectEquip de;


    public GameObject buySuccessPref, buyFailPref, NoticeChangeFailPref;

    AudioSource adBuy;
    public AudioClip adBuyClip;

    /// <summary>
    /// Each item has a pair of images: the plain icon and its counterpart. EquipIconState calls
    /// SetImageOne on one and SetImageZero on the other, depending on whether the item is owned.
    /// </summary>
    public Image gunicon, hbg, swordicon, hbs, sicon, hbsld, jicon, hbj, xqicon, hbxq;

    /// <summary>
    /// Public, but Start overwrites it with the lookup result.
    /// </summary>
    public Image nowUse;

    /// <summary>
    /// All lookups must finish before ShopMoneyControll, CloseUI and the de and LorbetraPay checks
    /// below, which use those fields.
    /// </summary>
    void Start () {
        shopBt = ALNOZO.FD<Button>("ShopBt");
        equipBt = ALNOZO.FD<Button>("equip_equipBt");
        ShopBg = ALNOZO.FD<Image>("ShopBg");
        equipBg = ALNOZO.FD<Image>("EquipBg");

        snow_start  = ALNOZO.FD<Image>("snow_start");
        soundBt = ALNOZO.FD<Button>("soundBt");

        rmb6 = ALNOZO.FD<Image>("6rmb");
        rmb10 = ALNOZO.FD<Image>("10rmb");
        rmb20 = ALNOZO.FD<Image>("20rmb");
        heibaoRmb20 = ALNOZO.FD<Image>("heibao20rmb");

        shopCredits = ALNOZO.FD<Text>("creditText");
        shopGold = ALNOZO.FD<Text>("goldText");
        equip_goldText = ALNOZO.FD<Text>("equip_goldText");
        equip_creditText = ALNOZO.FD<Text>("equip_creditText");

        sid = ALNOZO.FD<ShopItemDetecter>("detectItem");
        de = ALNOZO.FD<DetectEquip>("detectItem_equip");

        adBuy = ALNOZO.FD<AudioSource>("adBuy");

        nowUse = ALNOZO.FD<Image>("nowUse");

        ALNOZO.SetImageZero(snow_start);
        ShopMoneyControll();
        CloseUI(ShopBg);
        CloseUI(equipBg);
        // "none" means no item is selected. The marker is shrunk to zero until EquipItem or a
        // saved NowEquip value gives it a parent and scale one.
        if(de.equipItemType == "none")
        {
            nowUse.transform.localScale = Vector3.zero; 
        }

        if (LorbetraPay.Instance.isHeiBao != "0")
        {
            ShowGiftAndAD();
        }

        // Any value other than "0" shows the shop button at full scale, and "0" hides it by
        // setting its scale to zero.
        if (LorbetraPay.Instance.isShowShop != "0")
        {
            shopBt.transform.localScale = Vector3.one;
        }
        else
        {
            shopBt.transform.localScale = Vector3.zero;
        }
    }
	
	// Update is called once per frame
	void Update () {
        RefreshText();
        EquipIconState();
        ShowNowEquipImage();
    }

    public void ShowGiftAndAD()
    {
        LorbetraPay.Instance.u3dToJava_msg("100", null,null);
        CN_Manager.ShowNotice(-1);
    }

    /// <summary>
    /// Waits for the given time, scaled by Time.timeScale, then runs the action once. It does
    /// nothing unless it is started with StartCoroutine.
    /// </summary>
    public IEnumerator WaitAndDo(float time, Action method)
    {
        yield return new WaitForSeconds(time);
        method();
    }
    /// <summary>
    /// Both timers start in the same frame and run independently, so the scene load at 0.09 s is
    /// requested before the 0.2 s hide callback.
    /// </summary>
    public void StartGame()
    {
        ALNOZO.SetImageOne(snow_start);
        this.StartCoroutine(WaitAndDo(.2f, () => { ALNOZO.SetImageZero(snow_start); }));
        this.StartCoroutine(WaitAndDo(.09f, () => { SceneManager.LoadScene("GameScene"); }));

    }
    public void ExitGame()
    {
        LorbetraPay.Instance.u3dToJava_exit();
    }

    public void SoundControll()
    {
        if (isSoundOn)
        {
            isSoundOn = false;
            ALNOZO.SoundOff();
            soundBt.image.sprite = off;
        }
        else
        {
            isSoundOn = true;
            ALNOZO.SoundOn();
            soundBt.image.sprite = on;
        }
    }

    /// <summary>
    /// Moving the panel to x = 3000 puts it out of view without deactivating it. As the first
    /// sibling, it is also drawn beneath the other UI under the same parent.
    /// </summary>
    public void CloseUI(Image i)
    {
        i.transform.localPosition = new Vector3(3000, 0, 0);
        i.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Back at the parent's origin and made the last sibling, the panel is drawn over its siblings.
    /// </summary>
    public void OpenUI(Image i)
    {
        i.transform.localPosition = Vector3.zero;
        i.transform.SetAsLastSibling();
    }

    /// <summary>
    /// The reward methods are passed as Callbacks in BuyGold. They add 100, 200 and 500 Golds for
    /// the "6", "10" and "20" items and spawn the success prefab.
    /// </summary>
    public void SixPay()
    {
        ALNOZO.PlaySoundOneShot(adBuy, adBuyClip);
        ALNOZO.PaySuccess("Golds", 100);
        Instantiate(buySuccessPref);
    }

    public void TenPay()
    {
        ALNOZO.PlaySoundOneShot(adBuy, adBuyClip);
        ALNOZO.PaySuccess("Golds", 200);
        Instantiate(buySuccessPref);
    }

    public void TwentyPay()
    {
        ALNOZO.PlaySoundOneShot(adBuy, adBuyClip);
        ALNOZO.PaySuccess("Golds", 500);
        Instantiate(buySuccessPref);
    }

    /// <summary>
    /// The shop item type comes from sid. Each paid item sends a code string with its reward method
    /// to LorbetraPay instead of crediting gold directly. For example, "6" sends "0" when isHeiBao
    /// is "0", and sends "2" otherwise.
    /// </summary>
    public void BuyGold()
    {
        switch (sid.shopItemType)
        {
            case "none":
                break;

            case "6":
                if(LorbetraPay.Instance.isHeiBao == "0")
                {
                    LorbetraPay.Instance.u3dToJava_msg("0", new Callback(SixPay), null);
                }
                else
                {
                    LorbetraPay.Instance.u3dToJava_msg("2", new Callback(SixPay), null);
                }
                break;

            case "10":
                if (LorbetraPay.Instance.isHeiBao == "0")
                {
                    LorbetraPay.Instance.u3dToJava_msg("1", new Callback(TenPay), null);
                }
                else
                {
                    LorbetraPay.Instance.u3dToJava_msg("2", new Callback(TenPay), null);
                }
                break;

            // This case ignores isHeiBao and always sends code "2".
            case "20":
                LorbetraPay.Instance.u3dToJava_msg("2", new Callback(TwentyPay), null);
                break;

            // Exchanges 100 Credits for 10 Golds. The debit uses PaySuccess with a negative
            // amount, and it happens only after CanBuy approves the 100 Credits.
            case "ctg":
                ALNOZO.PlaySoundOneShot(adBuy, adBuyClip);
                if (ALNOZO.CanBuy("Credits", 100))
                {
                    ALNOZO.PaySuccess("Credits", -100);
                    ALNOZO.PaySuccess("Golds", 10);
                    Instantiate(buySuccessPref);
                }
                else
                {
                    Instantiate(NoticeChangeFailPref);
                }

                break;
        }
    }

    /// <summary>
    /// Buys the item selected in de once. Each item has a "hasBuy…" PlayerPrefs flag, and a missing
    /// key reads as "", so it counts as not owned. An owned item falls through with no prefab and
    /// no charge. Prices in Golds: gun 650, sword 500, shield 400, xueqiao 350, jumper 200.
    /// </summary>
    public void BuyEquip()
    {
        ALNOZO.PlaySoundOneShot(adBuy, adBuyClip);
        switch (de.equipItemType)
        {
            case "none":
                break;
            case "gun":
                if (PlayerPrefs.GetString("hasBuyGun") != "true")
                {
                    if (ALNOZO.CanBuy("Golds", 650))
                    {
                        Instantiate(buySuccessPref);
                        ALNOZO.PaySuccess("Golds", -650);
                        // The flag must be exactly "true". EquipIconState and any repeat purchase
                        // compare against that literal.
                        PlayerPrefs.SetString("hasBuyGun", "true");
                    }
                    else
                    {
                        Instantiate(buyFailPref);
                    }
                }
                break;
            case "sword":
                if (PlayerPrefs.GetString("hasBuySword") != "true")
                {
                    if (ALNOZO.CanBuy("Golds", 500))
                    {
                        Instantiate(buySuccessPref);
                        ALNOZO.PaySuccess("Golds", -500);
                        PlayerPrefs.SetString("hasBuySword", "true");
                    }
                    else
                    {
                        Instantiate(buyFailPref);
                    }
                }
                break;
            case "shield":
                if (PlayerPrefs.GetString("hasBuyShield") != "true")
                {
                    if (ALNOZO.CanBuy("Golds", 400))
                    {
                        Instantiate(buySuccessPref);
                        ALNOZO.PaySuccess("Golds", -400);
                        PlayerPrefs.SetString("hasBuyShield", "true");
                    }
                    else
                    {
                        Instantiate(buyFailPref);
                    }
                }
                break;
            case "xueqiao":
                if (PlayerPrefs.GetString("hasBuyXueqiao") != "true")
                {
                    if (ALNOZO.CanBuy("Golds", 350))
                    {
                        Instantiate(buySuccessPref);
                        ALNOZO.PaySuccess("Golds", -350);
                        PlayerPrefs.SetString("hasBuyXueqiao", "true");
                    }
                    else
                    {
                        Instantiate(buyFailPref);
                    }
                }
                break;
            case "jumper":
                if (PlayerPrefs.GetString("hasBuyJumper") != "true")
                {
                    if (ALNOZO.CanBuy("Golds", 200))
                    {
                        Instantiate(buySuccessPref);
                        ALNOZO.PaySuccess("Golds", -200);
                        PlayerPrefs.SetString("hasBuyJumper", "true");
                    }
                    else
                    {
                        Instantiate(buyFailPref);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The five blocks follow the same rule for each "hasBuy…" key. Any value other than "true"
    /// shows the plain icon, and "true" shows its counterpart.
    /// </summary>
    void EquipIconState()
    {
        if (PlayerPrefs.GetString("hasBuyGun") != "true")
        {
            ALNOZO.SetImageOne(gunicon);
            ALNOZO.SetImageZero(hbg);
        }
        else
        {
            ALNOZO.SetImageOne(hbg);
            ALNOZO.SetImageZero(gunicon);
        }

        if (PlayerPrefs.GetString("hasBuySword") != "true")
        {
            ALNOZO.SetImageOne(swordicon);
            ALNOZO.SetImageZero(hbs);
        }
        else
        {
            ALNOZO.SetImageOne(hbs);
            ALNOZO.SetImageZero(swordicon);
        }

        if (PlayerPrefs.GetString("hasBuyShield") != "true")
        {
            ALNOZO.SetImageOne(sicon);
            ALNOZO.SetImageZero(hbsld);
        }
        else
        {
            ALNOZO.SetImageOne(hbsld);
            ALNOZO.SetImageZero(sicon);
        }

        if (PlayerPrefs.GetString("hasBuyXueqiao") != "true")
        {
            ALNOZO.SetImageOne(xqicon);
            ALNOZO.SetImageZero(hbxq);
        }
        else
        {
            ALNOZO.SetImageOne(hbxq);
            ALNOZO.SetImageZero(xqicon);
        }

        if (PlayerPrefs.GetString("hasBuyJumper") != "true")
        {
            ALNOZO.SetImageOne(jicon);
            ALNOZO.SetImageZero(hbj);
        }
        else
        {
            ALNOZO.SetImageOne(hbj);
            ALNOZO.SetImageZero(jicon);
        }
    }

    /// <summary>
    /// Moves the marker under the image found by the item's name and saves that name in NowEquip.
    /// SetParent keeps the world transform by default, so the scale and position are reset
    /// afterwards to center the marker on its new parent at full size.
    /// </summary>
    public void EquipItem()
    {
        ALNOZO.PlaySoundOneShot(adBuy, adBuyClip);
        switch (de.equipItemType)
        {
            case "none":
                break;

            case "gun":
                // The name passed to the lookup is also the value stored in NowEquip and matched
                // by ShowNowEquipImage, so these strings must stay in step.
                nowUse.transform.SetParent(ALNOZO.FD<Image>("gun").transform);
                PlayerPrefs.SetString("NowEquip", "gun");
                nowUse.transform.localScale = Vector3.one;
                nowUse.transform.localPosition = Vector3.zero;
                break;

            case "sword":
                nowUse.transform.SetParent(ALNOZO.FD<Image>("sword").transform);
                PlayerPrefs.SetString("NowEquip", "sword");
                nowUse.transform.localScale = Vector3.one;
                nowUse.transform.localPosition = Vector3.zero;
                break;

            case "shield":
                nowUse.transform.SetParent(ALNOZO.FD<Image>("shield").transform);
                PlayerPrefs.SetString("NowEquip", "shield");
                nowUse.transform.localScale = Vector3.one;
                nowUse.transform.localPosition = Vector3.zero;
                break;
        }
    }

    /// <summary>
    /// Reapplies the saved NowEquip choice every frame, which also restores the marker after the
    /// scene reloads. A missing or unmatched value changes nothing, so the marker keeps its Start
    /// state.
    /// </summary>
    void ShowNowEquipImage()
    {
        if(PlayerPrefs.GetString("NowEquip") == "gun")
        {
            nowUse.transform.SetParent(ALNOZO.FD<Image>("gun").transform);
            nowUse.transform.localScale = Vector3.one;
            nowUse.transform.localPosition = Vector3.zero;
        }
        if (PlayerPrefs.GetString("NowEquip") == "sword")
        {
            nowUse.transform.SetParent(ALNOZO.FD<Image>("sword").transform);
            nowUse.transform.localScale = Vector3.one;
            nowUse.transform.localPosition = Vector3.zero;
        }
        if (PlayerPrefs.GetString("NowEquip") == "shield")
        {
            nowUse.transform.SetParent(ALNOZO.FD<Image>("shield").transform);
            nowUse.transform.localScale = Vector3.one;
            nowUse.transform.localPosition = Vector3.zero;
        }
    }


    /// <summary>
    /// The two sets of price images are exclusive. If isHeiBao is "0", the three rmb images get
    /// SetImageOne and heibaoRmb20 gets SetImageZero. Otherwise the reverse applies.
    /// </summary>
    void ShopMoneyControll()
    {
        if(LorbetraPay.Instance.isHeiBao == "0")
        {
            ALNOZO.SetImageZero(heibaoRmb20);

            ALNOZO.SetImageOne(rmb6);
            ALNOZO.SetImageOne(rmb10);
            ALNOZO.SetImageOne(rmb20);
        }
        else
        {
            ALNOZO.SetImageOne(heibaoRmb20);

            ALNOZO.SetImageZero(rmb6);
            ALNOZO.SetImageZero(rmb10);
            ALNOZO.SetImageZero(rmb20);
        }
    }

    /// <summary>
    /// Concatenating with string.Empty turns each balance into text. The shop and equipment panels
    /// read the same two keys, so their labels always match.
    /// </summary>
    void RefreshText()
    {
        shopCredits.text = ALNOZO.GetMyGold("Credits") + string.Empty;
        shopGold.text = ALNOZO.GetMyGold("Golds") + string.Empty;
        equip_goldText.text = ALNOZO.GetMyGold("Golds") + string.Empty;
        equip_creditText.text = ALNOZO.GetMyGold("Credits") + string.Empty;
    }
}
