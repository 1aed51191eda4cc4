using System;
using System.IO;
using UnityEngine;

public class LifetimeManager : MonoSingleton<LifetimeManager>
{
    public GameObject intro;

    /// <summary>
    /// The file of that name in the folder the player runs from.
    /// </summary>
    public string GetLocalFilePath(string fileName)
    {
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
    }

    public void KillIntro()
    {
        intro.SetActive(false);
    }
}
