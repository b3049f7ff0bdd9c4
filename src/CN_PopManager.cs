using UnityEngine;

public class CN_PopManager : CN_Instance<CN_PopManager>
{
    [Space]
    [Header("消息弹窗的预制体")]
    public GameObject pfPop;

    string TAG = "PopManager ";

	public void Init()
	{

	}

    public void ShowPop(string str, Canvas canvas = null)
    {
        // Nothing is spawned if the prefab lacks JALRITIA_PopUI.
        if (pfPop.GetComponent<JALRITIA_PopUI>() == null)
        {
            Debug.LogError(TAG + "Prefabs have no basic scripts");
            return;
        }

        // Without a canvas the popup is made without a parent.
        Transform parent = canvas != null ? canvas.transform : null;
        Instantiate(pfPop, parent).GetComponent<JALRITIA_PopUI>().SetText(str);
    }

}
