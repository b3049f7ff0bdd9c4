/*
 * Each closed type T has its own static Instance, so every subclass keeps a separate singleton; an
 * overriding Awake must call this one.
 */
using UnityEngine;

/// <summary>
/// 单例基类: 第一个实例保留并跨场景, 之后的副本销毁
/// </summary>
public class CN_Instance<T> : MonoBehaviour where T : CN_Instance<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }
}
