/*
 * Loads the scene named in the inspector asynchronously while a slider counts up toward the load
 * progress. Start launches the coroutine that begins the load with activation held back. Update
 * then moves the shown value up by at most one point per frame, treating Unity's 0.9 progress as
 * 100. It lets the scene activate once the count reaches 100 and LorbetraPay.Instance.isInit is
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 用于读条进场景
/// </summary>
public class JALRITIA_LoadGame : MonoBehaviour
{
    //以下UI不变
    [Header("以下控件不变")]
    [Tooltip("进度条")]
    public Slider slider;
    //以下为需要添加资源
    [Header("以下必填参数")]
    [Tooltip("需要加载的场景")]
    public string NeedLoadSceneName;
    //进度条等待进场景
    AsyncOperation async_operation;
    //为显示进度条加的一个变量
    int curProgressVaule = 0;

    string TAG = "JALRITIA_LoadGame: ";

    // Start is called before the first frame update
    void Start()
    {
        if (NeedLoadSceneName == null || NeedLoadSceneName == string.Empty)
        {
            Debug.LogError("需要加载场景名为空");
            return;
        }
        StartCoroutine(LoadScene(NeedLoadSceneName));
    }

	IEnumerator LoadScene(string scene_name)
    {
        Debug.Log(TAG + scene_name);
        //让游戏异步加载场景
        async_operation = SceneManager.LoadSceneAsync(scene_name);
        //设置加载像素完毕之后才进场景
        async_operation.allowSceneActivation = false;
        // With allowSceneActivation false the operation never completes, so this coroutine waits
        // until Update releases activation.
        yield return async_operation;
    }

    // Update is called once per frame
    void Update()
    {
        // Update has nothing to show until the coroutine has assigned the operation.
        if (async_operation == null)
        {
            return;
        }
        int progress = 0;

        //progress是一个0至1之间的小数，当progress为0.9的时候代表场景已经加载完毕
        if (async_operation.progress < 0.9f)
            progress = (int)(async_operation.progress * 100);
        else
            progress = 100;
        // One step per frame makes the bar take at least 100 frames, even when loading finishes at
        // once.
        if (curProgressVaule < progress)
        {
            curProgressVaule++;
        }

        if (slider != null)
        {
            slider.value = curProgressVaule;
        }
        //当progress为0.9的时候代表场景已经加载完毕

        if (curProgressVaule == 100 && LorbetraPay.Instance.isInit)
        {

            // Also waits for LorbetraPay.Instance.isInit.
            async_operation.allowSceneActivation = true;
        }
    }
}
