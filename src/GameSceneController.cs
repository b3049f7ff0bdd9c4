/*
 * Runs per-frame scene upkeep: a muted wait that fills a progress image and then restores sound,
 * gold and credit labels refreshed from PlayerPrefs every frame, and a timed gift spawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSceneController : MonoBehaviour
{
    Image waitSpawn;
    Image WaitSpawnBG;

    public Text golds;
    public Text credits;

    //InGame Gift
    public GameObject giftInGame;
    public float s = 0f;
    public float e = 30f;
    bool canIns = true;

    void Start()
    {
        ALNOZO.SoundOff();

        waitSpawn = ALNOZO.FD<Image>("waitProgress");
        WaitSpawnBG = ALNOZO.FD<Image>("WaitSpawn");
        waitSpawn.fillAmount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        InGameGift();
        Refresher();
        // Destroyed Unity objects compare as false, so once WaitSpawnBG is removed this block
        // stops running.
        if(waitSpawn!=false && WaitSpawnBG != false)
        {
            // At 0.08 per second the bar fills in about 12.5 seconds, and then sound is turned
            // back on.
            waitSpawn.fillAmount += Time.deltaTime * 0.08f;
            if (waitSpawn.fillAmount >= 1)
            {
                ALNOZO.SoundOn();
                Destroy(WaitSpawnBG.gameObject);
            }
        }
    }

    void Refresher()
    {
        golds.text = ALNOZO.GetMyGold("Golds") + string.Empty;
        credits.text = ALNOZO.GetMyGold("Credits") + string.Empty;
    }


    void InGameGift()
    {
        if(LorbetraPay.Instance.isShowNotice == "2")
        {
            // s accumulates seconds; with e = 30, one gift spawns every 30 seconds while the
            // notice value is "2".
            s += Time.deltaTime;
            if (s >= e)
            {
                canIns = true;
                if (canIns)
                {
                    Instantiate(giftInGame);
                    canIns = false;
                    s = 0;
                }
            }
        }
    }
}
