using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The text is set once in Start. With destroyTime 1.5, it rises 150 px before removal.
/// </summary>
public class PopText : MonoBehaviour
{
    private Text t; // 显示用的文本组件
    public string words; // 显示的内容, 方便在unity里面填写
    public float destroyTime; // 销毁时间
    void Start() // 当游戏开始立刻执行
    {
        t = GetComponentInChildren<Text>(); // t=本体下的文本组件
        t.text = words; // t里面的字 = 你输入的字
        Destroy(gameObject, destroyTime); // 在几秒后消除本体.
    }
    void Update() // 每帧执行
    {
        t.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, Time.deltaTime * 100f); // 文字每秒上升100px, 由于每帧执行, 所以会平滑上升.
    }
}
