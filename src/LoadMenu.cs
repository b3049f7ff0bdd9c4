/*
 * Hides a splash after 2.5 seconds, then loads the Menu scene asynchronously behind a fill-image
 * progress bar. Start begins this only in the FirstLoad scene. Update polls the shared operation
 * each frame, eases the bar and percent text toward its progress, and allows scene activation once
 * the bar reads 100%.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadMenu : MonoBehaviour
{
    //载入进度条 

    private Image progressBar;
    private Image splash;
    //自定义进度条朝目标移动的速度
    private float loadSpeed = 1f;
    //进度条的目标数值
    private float targetValue;
    //进度文字
    private Text progressAmount;

    //异步对象
    AsyncOperation asOp;
    // Start is called before the first frame update
    private void Start()
    {
        splash = GameObject.Find("ktxx").GetComponent<Image>();
        progressBar = this.GetComponent<Image>();
        progressAmount = this.GetComponentInChildren<Text>();
        progressBar.fillAmount = 0;
        if (SceneManager.GetActiveScene().name == "FirstLoad")
        {
            StartCoroutine(WaitSplash());
        }
    }

    // Update is called once per frame
    void Update()
    {
        //执行异步加载的过程中
        if (asOp != null)
        {
            //实际进度条的过程中
            targetValue = asOp.progress;
            // With activation held back, Unity's progress stops at 0.9, so from there the bar
            // targets 1, or it would never fill.
            if (asOp.progress >= 0.9f)
            {
                targetValue = 1;
            }
            //只有当2个值不一样的时候，才需要插值运算
            if (targetValue != progressBar.fillAmount)
            {
                //插值运算（朝着目标值均速变换，可作为进度条效果）
                progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, targetValue, Time.deltaTime * loadSpeed);
                //插值运算得到的值很接近目标值的时候，强制等于目标值
                if (Mathf.Abs(progressBar.fillAmount - targetValue) < 0.01f)
                {
                    // Lerp closes only a fraction of the remaining gap each frame and never lands
                    // exactly on the target, so it snaps within 0.01.
                    progressBar.fillAmount = targetValue;
                }
            }
            progressAmount.text = ((int)(progressBar.fillAmount * 100)).ToString() + "%";
            //若进度条满了，则允许切换场景
            if ((int)(progressBar.fillAmount * 100) == 100)
            {

                // Truncation turns 0.995 into 99, so activation waits until the snap above sets
                // the fill to exactly 1.
                asOp.allowSceneActivation = true;
            }
        }
    }
    private IEnumerator AsyncLoad()
    {
        // 执行异步加载的逻辑
        asOp = SceneManager.LoadSceneAsync("Menu");
        //禁止加载完毕后自动切换场景
        asOp.allowSceneActivation = false;
        yield return asOp;
    }
    private IEnumerator WaitSplash()
    {
        yield return new WaitForSeconds(2.5f);
        splash.transform.localScale = Vector3.zero;
        StartCoroutine(AsyncLoad());

    }


}
