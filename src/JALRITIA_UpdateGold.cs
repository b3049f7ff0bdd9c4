using UnityEngine;
using UnityEngine.UI;

public class JALRITIA_UpdateGold : MonoBehaviour
{
	// Update is called once per frame
	void Update()
	{
		// Reads the gold every frame, so the text follows changes without events. It needs a Text
		// on this object.
		GetComponent<Text>().text = ALNOZO.GetMyGold("Golds").ToString();
	}
}
