/*
 * A lottery panel that flashes random item pictures, more slowly as time passes, and awards the
 * last one shown. A click on the lottery button starts the ShowItem coroutine unless a draw is
 * already running. The coroutine changes pictures until nowTime reaches ChangeAllTime, then stores
 * the result and shows the hint panel. The hint button grants the item and closes the panel.
 * Closing is ignored while isBegin is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 抽奖转盘脚本
/// </summary>
public class JALRITIA_Lottery : MonoBehaviour
{
    //以下为UI拖入
    [Header("以下为控件")]
    [Tooltip("抽奖的按钮")]
    public Button LotteryBtn;
    [Tooltip("物品的图片")]
    public Image ItemIma;
    [Tooltip("物品的描述")]
    public Text ExplainText;
    [Tooltip("关闭界面的按钮")]
    public Button BackBtn;
    [Tooltip("提示领取UI")]
    public GameObject HintUI;
    [Tooltip("提示领取Btn")]
    public Button HintBtn;
    [Tooltip("提示领取Text")]
    public Text HintText;
    //以下为需要添加的资源
    [Header("以下为需要添加的资源")]
    [Tooltip("物品的闪图")]
    public Sprite[] ItemSprite;
    //以下为需要添加的文本
    [Tooltip("物品的描述")]
    [Multiline]
    public string ExplainStr;
    [Tooltip("获得物品的提示")]
    [Multiline]
    public string HintStr;

    //以下为参数设置
    [Tooltip("图片闪动的三个频率(1/3,3/5)")]
    //第0个是开始，第1个是33%的时间后，第2个是60%的时间后
    public float[] showItem = { 0.05f, 0.1f, 0.3f };
    [Header("以下为设定")]
    [Tooltip("图片闪动的时间")]
    public float ChangeAllTime;
    /// <summary>
    /// Set for the whole draw; it blocks both a second draw and closing the panel.
    /// </summary>
    bool isBegin;
    float nowTime;

    int GetItemId;
    string TAG= "JALRITIA_Lottery: ";
    // Start is called before the first frame update
    void Start()
    {
        
        
        LotteryBtn.onClick.AddListener(() =>
        {
            BeginLotteryBtnClick();
        });
        BackBtn.onClick.AddListener(() =>
        {
            Close();
        });
        HintBtn.onClick.AddListener(() =>
        {
            GetItem();
            Close();
        });
        HintUI.SetActive(false);
        ExplainText.text = ExplainStr;
    }

    IEnumerator ShowItem()
    {
        Debug.Log(TAG + " ShowItem Begin " + ChangeAllTime);
        int showId;
        // Declared outside the loop so the last picked index is still available after the loop
        // ends.
        do
        {
            int showTimeType = 0;
            //随机图片
            showId = Random.Range(0, ItemSprite.Length);
            ItemIma.sprite = ItemSprite[showId];
            // The delay grows by phase. With ChangeAllTime 10, pictures change every showItem[0]
            // seconds until nowTime passes 3.33, every showItem[1] until it passes 6, then every
            // showItem[2].
            if (nowTime > ChangeAllTime / 3.0f)
                showTimeType = 1;
            if (nowTime > ChangeAllTime / 5.0f * 3)
                showTimeType = 2;
            yield return new WaitForSeconds(showItem[showTimeType]);
            // nowTime sums the requested waits, not the real elapsed time, so the draw ends after
            // the first wait that brings the sum to ChangeAllTime or more.
            nowTime += showItem[showTimeType];

        } while (nowTime < ChangeAllTime);

        isBegin = false;
        // The item is the last picture flashed.
        GetItemId = showId;
        HintUI.SetActive(true);
        // The hint shows HintStr, a space, then the index of the won picture in ItemSprite.
        HintText.text = HintStr + ' ' + GetItemId;

    }

    void BeginLotteryBtnClick()
    {
        // One draw at a time, each from the start.
        if (isBegin)
            return;
        Debug.LogError(TAG +"这里需要调用支付");
        isBegin = true;
        nowTime = 0;
        StartCoroutine(ShowItem());
    }

    void GetItem()
    {

        Debug.Log(TAG + " 获得物品ID：" + GetItemId);
        Debug.LogError(TAG + "这里需要给物品");
    }

    void Close()
    {
        if(isBegin)
        {
            return;

        }
        Debug.Log(TAG + " Close" );
        Destroy(this.gameObject);
    }
}
