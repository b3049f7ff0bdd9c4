using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's scenes for a test.
static class Game
{
    static GameObject spawners;

    // Starts at "Loading" as the program does; `before` runs once LorbetraPay is up, then the scene
    // opens and runs its first frame. A quiet GameScene spawns nothing by itself.
    public static void Start(string scene, Action before = null, bool quiet = false)
    {
        Scenes.Register();
        Host.Reset();
        Host.Load("Loading");
        Host.Frame();
        before?.Invoke();
        SceneManager.LoadScene(scene);
        Host.Frame();
        spawners = GameObject.Find("Spawners");
        if (quiet) spawners.SetActive(false);
        Host.Frame();
    }

    // The Menu with the shop allowed by the Android side, and opened.
    public static void Shop(Action before = null)
    {
        Start("Menu", () => { Host.Send("LorbetraPay", "javaToU3d_isShowShop", "1"); before?.Invoke(); });
        Tap("ShopBt");
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;
    public static int Golds => PlayerPrefs.GetInt("Golds");
    public static int Credits => PlayerPrefs.GetInt("Credits");
    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static T Spawner<T>() => spawners.GetComponent<T>();
    public static GameObject Make(GameObject prefab, Vector3 at) => UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
    public static string Pop() => GameObject.Find("PopText(Clone)")?.GetComponent<PopText>().words;
    public static void Tap(string name) => Assert.Null(Host.Tap(name));

    // A touch or key held for one frame.
    public static void Press(string name)
    {
        Assert.Null(Host.Hold(name));
        Host.Frame();
        Host.Release(name);
    }

    public static Activity Pay(bool paid = false)
    {
        var activity = new Activity { paid = paid };
        AndroidJavaClass.currentActivity = activity;
        return activity;
    }
}

// The Android side as a test wants it: records each call and answers payments paid or unpaid.
class Activity : AndroidJavaObject
{
    public bool paid;
    public List<string> calls = new List<string>();

    public override void Call(string method, params object[] args)
    {
        calls.Add(method + " " + string.Join(" ", args));
        if (method == "u3dToJava_msg") UnityPlayer.UnitySendMessage("LorbetraPay", "javaToU3d_back", paid ? "success" : "fail");
    }
}
