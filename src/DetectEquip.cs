/*
 * Drives an equipment carousel by casting a 2D ray straight down from this object every frame and
 * treating the named collider it hits as the selected item. The hit item is set to full size and
 * the other images shrink to 0.8. The equip or buy button is shown by checking the item's
 * "hasBuy..." flag in PlayerPrefs. Hitting "bottom" deselects everything and hides both buttons.
 * equipItemType holds the current choice as a string. The background's anchored x is pulled back
 * to zero once it passes 1600 in either direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetectEquip : MonoBehaviour
{
    public Image xuaqiao;
    public Image gun;
    public Image sword;
    public Image jumper;
    public Image shield;
    public RectTransform equipItemBg;

    /// <summary>
    /// Both buttons are found by object name in Start, and the Update helpers below rely on them.
    /// </summary>
    Button equipBt;
    Button buyBt;

    public string equipItemType = "none";

    // Start is called before the first frame update
    void Start()
    {
        equipBt = ALNOZO.FD<Button>("equip_equipBt");
        buyBt = ALNOZO.FD<Button>("equip_buyBt");
    }

    // Update is called once per frame
    void Update()
    {
        // The ray has no length or layer limit, so the first collider anywhere below this object
        // decides the selection.
        RaycastHit2D hit2D = Physics2D.Raycast(transform.position, Vector2.down);
        if (hit2D.collider != null)
        {
            if (hit2D.collider.transform.name == "bottom")
            {
                SetScale(xuaqiao, 0.8f);
                SetScale(gun, 0.8f);
                SetScale(sword, 0.8f);
                SetScale(jumper, 0.8f);
                SetScale(shield, 0.8f);
                equipItemType = "none";
                SetBtZero();
            }
            if (hit2D.collider.transform.name == "gun")
            {
                // Only the exact string "true" counts as bought; a missing key reads as an empty
                // string and shows the buy button.
                if (PlayerPrefs.GetString("hasBuyGun") != "true")
                {
                    SetUnBuy();
                }
                else
                {
                    SetHasBuy();
                }
                equipItemType = "gun";
                // The collider's own transform is set to full size, and the Images listed next are
                // set to 0.8; the gun image is not in that list.
                hit2D.collider.transform.localScale = Vector3.one;
                SetScale(xuaqiao, 0.8f);
                SetScale(sword, 0.8f);
                SetScale(shield, 0.8f);
                SetScale(jumper, 0.8f);
            }
            if (hit2D.collider.transform.name == "sword")
            {
                if (PlayerPrefs.GetString("hasBuySword") != "true")
                {
                    SetUnBuy();
                }
                else
                {
                    SetHasBuy();
                }
                equipItemType = "sword";
                hit2D.collider.transform.localScale = Vector3.one;
                SetScale(xuaqiao, 0.8f);
                SetScale(gun, 0.8f);
                SetScale(shield, 0.8f);
                SetScale(jumper, 0.8f);
            }
            if (hit2D.collider.transform.name == "shield")
            {
                if (PlayerPrefs.GetString("hasBuyShield") != "true")
                {
                    SetUnBuy();
                }
                else
                {
                    SetHasBuy();
                }
                equipItemType = "shield";
                hit2D.collider.transform.localScale = Vector3.one;
                SetScale(xuaqiao, 0.8f);
                SetScale(gun, 0.8f);
                SetScale(sword, 0.8f);
                SetScale(jumper, 0.8f);
            }
            if (hit2D.collider.transform.name == "jumper")
            {
                if (PlayerPrefs.GetString("hasBuyJumper") != "true")
                {
                    SetUnBuy();
                }
                else
                {
                    SetHasBuy();
                }
                equipItemType = "jumper";
                hit2D.collider.transform.localScale = Vector3.one;
                SetScale(xuaqiao, 0.8f);
                SetScale(gun, 0.8f);
                SetScale(sword, 0.8f);
                SetScale(shield, 0.8f);
            }
            if (hit2D.collider.transform.name == "xueqiao")
            {
                if (PlayerPrefs.GetString("hasBuyXueqiao") != "true")
                {
                    SetUnBuy();
                }
                else
                {
                    SetHasBuy();
                }
                equipItemType = "xueqiao";
                hit2D.collider.transform.localScale = Vector3.one;
                SetScale(jumper, 0.8f);
                SetScale(gun, 0.8f);
                SetScale(sword, 0.8f);
                SetScale(shield, 0.8f);
            }
        }

        if (equipItemBg.anchoredPosition.x <= -1600)
        {
            // Lerp with t = 1 returns the target exactly, so the background jumps to zero instead
            // of easing; for example, x = -1650 becomes 0 in one frame.
            equipItemBg.anchoredPosition = Vector3.Lerp(equipItemBg.anchoredPosition,Vector3.zero,1);
        }
        if(equipItemBg.anchoredPosition.x >= 1600)
        {
            equipItemBg.anchoredPosition = Vector3.Lerp(equipItemBg.anchoredPosition, Vector3.zero, 1);
        }
    }
    void SetScale(Image i, float scale)
    {
        i.transform.localScale = new Vector3(scale, scale, scale);
    }

    void SetBtOne()
    {
        equipBt.transform.localScale = Vector3.one;
        buyBt.transform.localScale = Vector3.one;

    }
    void SetBtZero()
    {
        equipBt.transform.localScale = Vector3.zero;
        buyBt.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Bought items show only the equip button, and SetUnBuy does the reverse, so one of the two
    /// buttons is visible.
    /// </summary>
    void SetHasBuy()
    {
        equipBt.transform.localScale = Vector3.one;
        buyBt.transform.localScale = Vector3.zero;
    }
    void SetUnBuy()
    {
        equipBt.transform.localScale = Vector3.zero;
        buyBt.transform.localScale = Vector3.one;
    }
}
