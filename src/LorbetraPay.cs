/*
 * Connects the game to an Android-side payment and settings layer through one persistent
 * singleton. Calls named u3dToJava_* forward requests to the current Android activity through
 * SendMsgToAndroid, unless a review-package flag short-circuits them locally. Handlers named
 * javaToU3d_* take string replies that set the flag fields, finish initialisation, or run the
 * stored purchase callbacks. Purchase callbacks live in static fields shared by u3dToJava_msg and
 * javaToU3d_back. Start begins initialisation, and isInit turns true once it ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class LorbetraPay : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake and kept across scene loads; a later duplicate destroys
    /// its own GameObject.
    /// </summary>
    public static LorbetraPay Instance;//唯一实例
    public bool isBuy; // 游戏内通过MP支付为true
    /// <summary>
    /// Becomes true at once in u3dToJava_initQuest when isShenHeBao is not "0", and otherwise only
    /// when javaToU3d_InitEnd runs.
    /// </summary>
    public bool isInit { get; private set; }//是否初始化结束

    public List<string> ImaUrl { get; private set; }//图片URL
    private bool isSetUrl = false;//是否完成URL传入

    private string TAG = "LorbetraPay";//打印须知
    public string isHeiBao = "0";// isHeiBao = 1：海外渠道，调用谷歌计费点
    public string isShenHeBao = "0";//是否为审核包，是则计费点直接成功
    public string isShowShop = "0";//海外计费点是否显示
    public string isShowNotice = "0";//海外推送是否显示
    public string isShowAD = "0";//海外广告开关是否显示
    public string isShowNT = "0";//海外NTShow开关是否显示
    public bool isShowLog = true;//是否显示打印

    /// <summary>
    /// Only one pending pair is held, and each u3dToJava_msg call replaces both. If two purchases
    /// start before a reply arrives, javaToU3d_back runs only the latest pair.
    /// </summary>
    private static Callback PaySuccessCallback;//支付成功回调
    private static Callback NoPaySdkCallback;//无支付sdk回调

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);

        isBuy = false;
        isInit = false;
        ImaUrl = new List<string>();
    }

    void Start()
    {
        u3dToJava_initQuest();
    }

    /// <summary>
    /// 游戏层初始化
    /// 会调用javaToU3d_InitEnd，该方法赋值isInit = true
    /// </summary>
    private void u3dToJava_initQuest()
    {
        Debug.Log(TAG + " u3dToJava_initQuest =QRS= 游戏层初始化");
        // Any value other than "0" skips the Android call. That value can only come from the
        // inspector or from an earlier javaToU3d_isShenHeBao.
        if (isShenHeBao != "0")
        {
            isInit = true;
        }
        else
        {
            SendMsgToAndroid("u3dToJava_initQuest");
        }
    }

    /// <summary>
    /// 计费点
    /// 计费点成功回调函数Success()，失败回调Fail()
    /// </summary>
    /// <param name="str"></param>
    /// <param name="success"></param>
    /// <param name="fail"></param>
    public void u3dToJava_msg(string str, Callback success, Callback fail)
    {
        Debug.Log(TAG + " u3dToJava_msg == " + str);

        // For ids "0", "1" and "2", success is wrapped so isBuy is set before success runs. Any
        // other id, such as "95", stores success unchanged.
        if (str == "0" || str == "1" || str == "2")//游戏内MP支付三种计费点
        {
            PaySuccessCallback = () =>
            {
                isBuy = true;
                success();
            };
        }
        else
            PaySuccessCallback = success;
        NoPaySdkCallback = fail;

        // Only an exact "1" short-circuits here, while initQuest and exit accept any value other
        // than "0". On this path fail is stored but never called.
        if (isShenHeBao == "1")//如果是海外审核包，直接执行成功回调
        {
            Debug.Log(TAG + " is ShenHeBao.");
            if (PaySuccessCallback != null)
                PaySuccessCallback();
            return;
        }
        SendMsgToAndroid("u3dToJava_msg",str);
    }

    /// <summary>
    /// 游戏界面退出，Java端调用退出公司屏
    /// </summary>
    public void u3dToJava_exit()
    {
        Debug.Log(TAG + " u3dToJava_exit");

        //海外审核包直接退出游戏
        if (isShenHeBao != "0")
        {
            Application.Quit();
            return;
        }
        SendMsgToAndroid("u3dToJava_exit");
    }

    /// <summary>
    /// 显示URL
    /// </summary>
    /// <param name="id"></param>
    public void u3dToJava_showUrl(string id)
    {
        Debug.Log(TAG + "u3dToJava_showUrl " + id);
        SendMsgToAndroid("u3dToJava_showUrl", id);
    }

    /// <summary>
    /// 点击URL
    /// </summary>
    /// <param name="id"></param>
    public void u3dToJava_clickUrl(string id)
    {
        Debug.Log(TAG + "u3dToJava_clickUrl " + id);
        SendMsgToAndroid("u3dToJava_clickUrl", id);
    }

    /// <summary>
    /// 设置URL
    /// </summary>
    /// <param name="str"></param>
    public void javaToU3d_setUrl(string str = "")
    {
        Debug.Log(TAG + "javaToU3d_setUrl " + str);
        SetUrl(str);
    }

    /// <summary>
    /// 计费点回调，成功/失败
    /// </summary>
    /// <param name="str"></param>
    public void javaToU3d_back(string str)
    {
        Debug.Log(TAG + " javaToU3d_back == " + str);
        // Only "Fail" or "fail" runs the fail callback. Any other string, such as "FAIL", "ok" or
        // "", runs the success callback.
        if (str == "Fail" || str == "fail")
        {
            if (NoPaySdkCallback != null)
                NoPaySdkCallback();
        }
        else
        {
            if (PaySuccessCallback != null)
                PaySuccessCallback();
        }
    }

    /// <summary>
    /// 是否显示海外推送开关
    /// </summary>
    /// <param name="str"></param>
    public void javaToU3d_isShowNotice(string str)
    {
        Debug.Log(TAG + " javaToU3d_isShowNotice == " + str);
        isShowNotice = str;
    }

    /// <summary>
    /// 海外计费点开关
    /// </summary>
    /// <param name="str"></param>
    public void javaToU3d_isShowShop(string str)
    {
        Debug.Log(TAG + " javaToU3d_isShowShop == " + str);
        isShowShop = str;
    }

    /// <summary>
    /// 是否为审核包
    /// </summary>
    /// <param name="str"></param>
    public void javaToU3d_isShenHeBao(string str)
    {
        Debug.Log(TAG + " javaToU3d_isShenHeBao == " + str);
        isShenHeBao = str;
    }

    /// <summary>
    /// 海外广告开关
    /// </summary>
    /// <param name="str"></param>
    public void javaToU3d_isShowAD(string str)
    {
        Debug.Log(TAG + "javaToU3d_haveisShowAD == " + str);
        isShowAD = str;
    }

    /// <summary>
    /// 海外NTShow开关
    /// </summary>
    /// <param name="str"></param>
    public void javaToU3d_isShowNT(string str)
    {
        Debug.Log(TAG + "javaToU3d_isShowNT == " + str);
        isShowNT = str;
    }

    /// <summary>
    /// 是否显示打印
    /// </summary>
    /// <param name="str"></param>
    public void javaToU3d_isShowLog(string str)
    {
        Debug.Log(TAG + "javaToU3d_isShowLog == " + str);
        // Every value except "0" turns logging on. The setting takes effect only when
        // javaToU3d_InitEnd applies it.
        isShowLog = str != "0";
    }
    public void javaToU3d_isHeiBao(string str)
    {
        Debug.Log(TAG + "javaToU3d_isHeiBao == " + str);
        isHeiBao = str;
    }

    /// <summary>
    /// Java初始化结束调用的函数
    /// </summary>
    public void javaToU3d_InitEnd()
    {
        Debug.Log(TAG + "javaToU3d_InitEnd");
        // Switches Unity's logger globally, so with isShowLog false every later Debug.Log is
        // silenced, this class's own included.
        Debug.unityLogger.logEnabled = isShowLog;
        isInit = true;
    }

    /// <summary>
    /// 计费点成功以后要做的事
    /// </summary>
    /// <param name="str"></param>
    public void javaToU3d_GetGold(string str)
    {
        Debug.Log(TAG + " javaToU3d_GetGold == " + str);
        Debug.LogError(TAG + "这里需要补道具");
        // The return is needed because Dictionary.TryGetValue throws ArgumentNullException on a
        // null key.
        if (str == null)
        {
            return;
        }
        // Maps each id string to a case index for the switch below. For example, "95" gives 3,
        // which stores PlayerPrefs "DT" = 1, and "97" gives 5, which sets hasBuyShield and credits
        // 200 Golds. An unlisted id such as "3" grants nothing.
        var zw = new Dictionary<string, int>(9)
            {
                {"0", 0},
                {"1", 1},
                {"2", 2},
                {"95", 3},
                {"96", 4},
                {"97", 5},
                {"98", 6},
                {"99", 7},
                {"100", 8}
            };
        int key;
        if (zw.TryGetValue(str, out key))
        {
            switch (key)
            {
                case 0:
                    ALNOZO.PaySuccess("Golds", 100);
                    break;
                case 1:
                    ALNOZO.PaySuccess("Golds", 200);
                    break;
                case 2:
                    ALNOZO.PaySuccess("Golds", 500);
                    break;
                case 3:
                    PlayerPrefs.SetInt("DT", 1);
                    break;
                case 4:
                    PlayerPrefs.SetString("hasBuyGun", "true");
                    PlayerPrefs.SetString("hasBuyXueqiao", "true");
                    PlayerPrefs.SetString("hasBuyJumper", "true");
                    break;
                case 5:
                    PlayerPrefs.SetString("hasBuyShield", "true");
                    ALNOZO.PaySuccess("Golds", 200);
                    break;
                case 6:
                    PlayerPrefs.SetString("hasBuyXueqiao", "true");
                    ALNOZO.PaySuccess("Golds", 200);
                    break;
                case 7:
                    PlayerPrefs.SetString("hasBuyJumper", "true");
                    ALNOZO.PaySuccess("Golds", 200);
                    break;
                case 8:
                    ALNOZO.PaySuccess("Golds", 700);
                    break;
            }
        }
    }

    /// <summary>
    /// 使用“|”拼接有效URL到List中
    /// </summary>
    /// <param name="str"></param>
    public void SetUrl(string str)
    {
        Debug.Log(TAG + "开始传入URL");
        // Split keeps empty entries, so "a||b|" yields "a", "", "b", "" and only "a" and "b" are
        // added. str must not be null. The default "" yields one empty entry, so nothing is added,
        // yet isSetUrl still becomes true.
        string[] array = str.Split('|');
        if (array == null)
        {
            return;
        }
        for (var i = 0; i < array.Length; i++)
        {
            if (array[i] == null || array[i] == string.Empty)
                continue;
            Debug.Log(TAG + " 传入URL为 " + array[i]);
            // Entries are appended, so repeated calls accumulate and duplicates are kept.
            ImaUrl.Add(array[i]);
        }
        isSetUrl = true;
    }

    /// <summary>
    /// 调用Java端的方法
    /// </summary>
    /// <param name="methodName"></param>
    /// <param name="msg"></param>
    private void SendMsgToAndroid(string methodName, string msg = null)
    {
        Debug.Log(TAG + " " + methodName + " and msg is " + msg);
        // Takes the current activity from UnityPlayer and calls its instance method named
        // methodName. The using blocks release both Java references after the call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // A null msg selects the call with no arguments, while an empty string is still
                // passed as one argument.
                if (msg == null)
                    jo.Call(methodName);
                else
                    jo.Call(methodName, msg);
            }
        }
    }
}
