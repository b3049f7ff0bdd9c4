/*
 * Keeps the notice template on a kept singleton, so static ShowNotice can open a copy from any
 * scene.
 */
using UnityEngine;

public class CN_Manager : CN_Instance<CN_Manager>
{
    [Space]
    [Header("公告界面的预制体")]
    public GameObject pfNotice;

    /// <summary>
    /// 显示公告界面, isShowNotice 为 "0" 时不显示
    /// </summary>
    /// <param name="type">-1 为随机公告</param>
    public static void ShowNotice(int type)
    {
        if (LorbetraPay.Instance.isShowNotice == "0")
        {
            return;
        }
        Instantiate(Instance.pfNotice).GetComponent<JALRITIA_NoticeUI>().type = (NoticeType)type;
    }
}
