using UnityEngine;

/// <summary>
/// One instance of T, reachable as instance from Awake on; Init runs right after it is set.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T instance;

    protected virtual void Awake()
    {
        instance = (T)this;
        Init();
    }

    public virtual void Init()
    {
    }
}
