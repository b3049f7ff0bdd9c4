/*
 * A notice panel that moves through states: a random notice, then a different random notice, then
 * a gift page. Awake wires the buttons and shows the first notice. OnClickBtn advances flag on the
 * notice pages and calls LorbetraPay.Instance.u3dToJava_msg on the gift pages, and UpdateHUD
 * redraws the panel for the current flag. IsGift and IsHuaWei jump straight to a gift page.
 * OnGetButtonClick runs the success callback and OnCloseBtnClick runs the fail callback, and each
 * then destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

//公告界面
public class JALRITIA_NoticeUI : MonoBehaviour
{
    //以下UI基本不动,UI上请把这些参数移动至顶部
    [Header("以下基本不动")]
    public Text NoticeText;
    //此文本会显示购买费用
    public Text JiFeiText;
    public Text hwJiFeiText;
    //这个是点击按钮
    public Button ClickBtn;
    //这个是关闭按钮
    public Button CloseBtn;
    //这个是W按钮
    public Button WBtn;
    //大礼包的图片
    public Image GiftIma;

    //以下为需要添加的资源
    [Header("以下为需要导入资源")]
    [Header("公告显示的文本(随机)")]
    public string[] NoticeStr;
    /// <summary>
    /// UpdateHUD uses indices 0 and 1, and 2 on the HW page, so this array needs as many sprites as
    /// the pages that are reached.
    /// </summary>
    [Header("按钮的图片-0下一页-1领取-2购买")]
    public Sprite[] ClickBtnIma;

    public NoticeType type;
    //公公调用时传入执行的回调方法,次参数为空，则不执行任何方法
    public Callback callSucceedBack;
    public Callback callFailBack;

    //用于记录状态机
    NoticeState flag;
    //先执行的公告的ID
    int iBeforNoticeText;
    //后执行的公告的ID
    int iNoticeText;
    private string TAG = "NoticeUI";
    /// <summary>
    /// Awake already calls UpdateHUD, so NoticeStr and ClickBtnIma must be filled before the object
    /// wakes.
    /// </summary>
    void Awake()
    {
        gameObject.SetActive(true);
        ClickBtn.onClick.AddListener(OnClickBtn);
        CloseBtn.onClick.AddListener(OnCloseBtnClick);
        WBtn.onClick.AddListener(() =>
        {
            LorbetraPay.Instance.u3dToJava_msg("90", OnGetButtonClick, Close);
        });

        flag = NoticeState.NoticeInit;

        // The HW price text starts hidden and is shown only on the HW page.
        hwJiFeiText.gameObject.SetActive(false);
        UpdateHUD();
    }

	private void Start()
	{
	}

    //当领取成功时调用领取大礼包的函数
    public void IsGift()
    {
        flag = NoticeState.Gift;
        UpdateHUD();
    }
    public void IsHuaWei()
    {
        flag = NoticeState.HW;
        UpdateHUD();
    }

    /// <summary>
    /// 传入回调函数事件
    /// </summary>
    /// <param name="succeedBack"></param>
    /// <param name="failBack"></param>
    public void SetCallBack(Callback succeedBack,Callback failBack)
    {
        callSucceedBack = succeedBack;
        // A null failBack keeps the fail callback set earlier, while a null succeedBack clears the
        // success callback.
        if(failBack !=null)
        callFailBack = failBack;

    }
    /// <summary>
    /// 公告状态机改变的
    /// </summary>
    void UpdateHUD()
    {
        switch (flag)
        {
            //这是第一个公告
            case NoticeState.NoticeInit:
                //设置公告的内容
                iBeforNoticeText = Random.Range(0, NoticeStr.Length);
                NoticeText.text = NoticeStr[iBeforNoticeText];
                //设置按钮的图片
                ClickBtn.image.sprite = ClickBtnIma[0];
                //显示除大礼包外的东西
                SetGift(false);
                break;
            case NoticeState.NoticeEnd:
                // With one notice the loop runs once and may show the same text again; with more,
                // it draws again until the index differs from the first notice.
                do
                {
                    //设置公告的内容
                    iNoticeText = Random.Range(0, NoticeStr.Length);
                    //如果有多个公告，打开后永远都不会出现相同的公告
                } while (iNoticeText == iBeforNoticeText && NoticeStr.Length>1);
                NoticeText.text = NoticeStr[iNoticeText];
                //设置按钮的图片
                ClickBtn.image.sprite = ClickBtnIma[0];
                //显示除大礼包外的东西
                SetGift(false);
                break;
            //这个是领取大礼包界面
            case NoticeState.Gift:
                //调整UI
                ClickBtn.image.sprite = ClickBtnIma[1];
                SetGift(true);
                break;
            case NoticeState.HW:
                //调整UI
                ClickBtn.image.sprite = ClickBtnIma[2];
                SetGift(true);
                JiFeiText.gameObject.SetActive(false);
                hwJiFeiText.gameObject.SetActive(true);
                // The HW page swaps the price texts and disables the W button, so ClickBtn is the
                // only way to reach u3dToJava_msg there.
                WBtn.interactable = false;
                break;
            default:
                Debug.LogWarning(TAG + " flag 出错，请检查代码 " + flag);
                break;
        }

       
    }

    /// <summary>
    /// 点击按钮事件
    /// </summary>
    void OnClickBtn()
    {
        switch (flag)
        {
            case NoticeState.NoticeInit:
            case NoticeState.NoticeEnd:
                // flag++ moves to the next declared NoticeState member, so the enum's order sets
                // the page sequence.
                flag++;
                break;
            case NoticeState.Gift:
            case NoticeState.HW:
                // Both gift pages pass OnGetButtonClick and Close to
                // LorbetraPay.Instance.u3dToJava_msg, the same call the W button makes.
                LorbetraPay.Instance.u3dToJava_msg("90", OnGetButtonClick, Close);
                break;
            default:
                Debug.LogWarning(TAG + " flag 出错，请检查代码 " + flag);
                break;
        }
        // Runs after every click, so gift pages are redrawn even when flag has not changed.
        UpdateHUD();
        
    }

    /// <summary>
    /// 公告界面领取大礼包按钮
    /// </summary>
    void OnGetButtonClick()
    {
        //回调函数不为空则执行
        if (callSucceedBack != null)
        {
            callSucceedBack();
        }

        Close();
    }
    /// <summary>
    /// 公告界面关闭按钮
    /// </summary>
    void OnCloseBtnClick()
    {
        //回调函数不为空则执行
        if (callFailBack != null)
        {
            callFailBack();
        }
        Close();

    }

    void Close()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 设置界面的大礼包图片显示或隐藏
    /// </summary>
    /// <param name="show"></param>
    void SetGift(bool show)
    {
        // The notice text and the gift controls show in turn: true hides the text and shows the
        // close button, the W button, the gift image and the price.
        NoticeText.gameObject.SetActive(!show);
        CloseBtn.gameObject.SetActive(show);
        WBtn.gameObject.SetActive(show);
        GiftIma.gameObject.SetActive(show);
        JiFeiText.gameObject.SetActive(show);
    }


}
