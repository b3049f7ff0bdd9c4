/*
 * A clickable RawImage that cycles through the URLs in LorbetraPay.Instance.ImaUrl. Start shows
 * entry 0. Each click reports the current id, moves to the next index and starts a WWW download of
 * that picture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JALRITIA_UrlRIma : MonoBehaviour
{
    RawImage rawImage;
    int id;
    // The last downloaded image, destroyed when the next one replaces it.
    Texture2D loaded;

    // Start is called before the first frame update
    void Awake()
    {
        id = 0;
        rawImage = gameObject.GetComponent<RawImage>();
        //点击跳转
        gameObject.GetComponent<Button>().onClick.AddListener(ImaButtonClick);

        // Deactivating here also holds back Start, so nothing loads while the object stays
        // disabled.
        if (LorbetraPay.Instance.isShowNT == "0")
        {
            gameObject.SetActive(false);
        }

    }

	private void Start()
	{
        //后台更换图片
        UpdateIma();
    }

    void ImaButtonClick()
    {
        //传入跳转的URL的ID
        LorbetraPay.Instance.u3dToJava_clickUrl(id.ToString());
        id++;
        // The modulo wraps id: with 3 URLs, clicks go 0, 1, 2, 0.
        id = id % LorbetraPay.Instance.ImaUrl.Count;
        UpdateIma();
    }

	/// <summary>
	/// 网图变换
	/// </summary>
	public void UpdateIma()
    {
        LorbetraPay.Instance.u3dToJava_showUrl(id.ToString());
        StartCoroutine(SetImage(LorbetraPay.Instance.ImaUrl[id]));
    }

    IEnumerator SetImage(string url)
    {
        Debug.Log("传入的URL：" + url);
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            // Only a successful download destroys and replaces the previous texture; after an
            // error the old picture stays.
            Destroy(loaded);
            rawImage.texture = loaded = www.texture;
        }
        www.Dispose();
    }
}
