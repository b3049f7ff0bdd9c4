/*
 * Selects a shop item by casting a 2D ray straight down each frame and reading the name of the
 * first collider hit. The selected item is scaled to 1.3, the other item Images are reset to 1,
 * and a matching code goes into shopItemType; a hit named bottom resets all four Images and sets
 * "none". It also snaps the item background back to the origin once it has slid 1600 or more to
 * either side.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShopItemDetecter : MonoBehaviour
{
    public string shopItemType = "none"; // 物品类型..
    public Image creditToGold, ten, twenty, six; // 所有物体
    public RectTransform shopItemBg; // 白色背景
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down); // 射线
        // On a miss, the scales and shopItemType keep whatever the last hit set.
        if(hit.collider != null) // 检测到物体
        {
            if (hit.collider.transform.name == "bottom") // 没选中则全部缩小.
            {
                SetScale(creditToGold, 1);
                SetScale(ten, 1);
                SetScale(twenty, 1);
                SetScale(six, 1);
                shopItemType = "none"; // none
            }
            if (hit.collider.transform.name == "tenItem") // 选中则缩小其余的
            {
                shopItemType = "10"; // 10
                // The hit collider's own transform is scaled, so the chosen item stays at 1.3
                // while only the other three Image fields are reset.
                hit.collider.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                SetScale(creditToGold, 1);
                SetScale(twenty, 1);
                SetScale(six, 1);
            }
            if (hit.collider.transform.name == "twentyItem")
            {
                shopItemType = "20"; // 20
                hit.collider.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                SetScale(creditToGold, 1);
                SetScale(ten, 1);
                SetScale(six, 1);
            }
            if (hit.collider.transform.name == "sixItem")
            {
                shopItemType = "6"; // 6
                hit.collider.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                SetScale(creditToGold, 1);
                SetScale(ten, 1);
                SetScale(twenty, 1);
            }
            if (hit.collider.transform.name == "creditToGold")
            {
                shopItemType = "ctg"; // credit to Gold
                hit.collider.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                SetScale(ten, 1);
                SetScale(twenty, 1);
                SetScale(six, 1);
            }
        }
        // Lerp with t = 1 returns the end value, so x = -1700 becomes (0,0) in a single frame
        // rather than easing back.
        if(shopItemBg.anchoredPosition.x <= -1600)
        {
            shopItemBg.anchoredPosition = Vector3.Lerp(shopItemBg.anchoredPosition , Vector3.zero , 1);
        }
        if(shopItemBg.anchoredPosition.x >= 1600)
        {
            shopItemBg.anchoredPosition = Vector3.Lerp(shopItemBg.anchoredPosition, Vector3.zero, 1);
        }


    }

    /// <summary>
    /// Sets a uniform scale on the Image's transform; all four Image fields must be assigned, since
    /// every branch calls this on them.
    /// </summary>
    void SetScale(Image i , float scale)
    {
        i.transform.localScale = new Vector3(scale, scale, scale);
    }
}
