/*
 * Static helpers that the scene scripts share: component lookup by object name or tag, showing or
 * hiding images through scale, guarded audio playback, a currency store backed by PlayerPrefs, and
 * a global mute. GetMyGold, CanBuy and PaySuccess all read and write the same stored integer keys.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ALNOZO
{
    public static T FD<T>(string name)
    {
        if (GameObject.Find(name).GetComponent<T>() != null)
        {
            return GameObject.Find(name).GetComponent<T>();

        }
        return default(T);
    }

    public static T FDT<T>(string name)
    {
        if (GameObject.FindGameObjectWithTag(name).GetComponent<T>() != null)
        {
            return GameObject.FindGameObjectWithTag(name).GetComponent<T>();

        }
        return default(T);
    }

    //Scale
    public static void SetImageZero(Image i)
    {
        i.transform.localScale = Vector3.zero;
    }

    public static void SetImageOne(Image i)
    {
        i.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Play Sound
    /// </summary>
    public static void PlaySoundOneShot(AudioSource ad,AudioClip clip)
    {
        if(ad.isPlaying == false)
        {
            ad.PlayOneShot(clip);
        }
    }

    public static void PlaySound(AudioSource ad)
    {
        if (ad.isPlaying == false)
        {
            ad.Play();
        }
    }

    /// <summary>
    /// A key that was never written reads as 0, so any positive price fails until PaySuccess has
    /// added funds.
    /// </summary>
    public static bool CanBuy(string playerCostName, int price)
    {
        int cost = PlayerPrefs.GetInt(playerCostName);
        if (cost >= price)
        {
            return true;
        }
        return false;
    }

    public static int GetMyGold(string name)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return PlayerPrefs.GetInt(name);
        }
        PlayerPrefs.SetInt(name, 0);
        return PlayerPrefs.GetInt(name);
    }

    /// <summary>
    /// Adds addGold to the stored total, starting from 0 when the key is missing; for example, 40
    /// stored plus 5 saves 45.
    /// </summary>
    public static void PaySuccess(string moneyName, int addGold)
    {
        int total = PlayerPrefs.GetInt(moneyName);
        total += addGold;
        PlayerPrefs.SetInt(moneyName, total);
    }

    public static void SoundOff()
    {
        // AudioListener.volume is global, so this mutes every source at once; nothing changes when
        // the scene has no listener.
        if (GameObject.FindObjectOfType<AudioListener>() != null) { 
            AudioListener.volume = 0f;
        }
    }

    public static void SoundOn()
    {
        if (GameObject.FindObjectOfType<AudioListener>() != null)
        {
            AudioListener.volume = 1f;
        }
    }



}
