/*
 * A popup with a text and an OK button that destroys it. SetText fills in the text, and closes the
 * popup when given null or empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class JALRITIA_PopUI : MonoBehaviour
{
    public Button okBtn;
    public Text text;
    string TAG = "PopUI";
    // Start is called before the first frame update
    void Start()
    {
        gameObject.SetActive(true);
        okBtn.onClick.AddListener(() =>
        {
            Close();
        }
        );
    }


    void Close()
    {
        Destroy(gameObject);

    }
	public void SetText(string str)
	{
		if (str == null || str == string.Empty)
		{
			Debug.LogWarning(TAG + " 传入了空字符串");
            Close();
			return;
		}
        Debug.Log(TAG+" 传入了 " + str);

        text.text = str;
	}
}
