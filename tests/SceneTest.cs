using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene as the start builds it, started (two frames), and quit when the test ends.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected static readonly string Pictures = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Pictures");

    /// <summary>What the desktop was asked while the scene started.</summary>
    protected readonly string Started;

    protected SceneTest()
    {
        Directory.CreateDirectory(Pictures);
        Started = Restart();
    }

    /// <summary>
    /// Builds and starts a fresh scene; returns what the desktop was asked meanwhile.
    /// </summary>
    protected static string Restart()
    {
        PlayerLoop.Quit();
        PlayerLoop.Clear();
        Player.BuildScene();
        return Desktop(() => Frames(2));
    }

    public void Dispose()
    {
        PlayerLoop.Quit();
        foreach (var notepad in Running("notepad"))
            Process.GetProcessById(notepad).Kill();
    }

    /// <summary>
    /// The processes whose command line contains text, in any case.
    /// </summary>
    protected static int[] Running(string text) =>
        Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(pid => pid.All(char.IsDigit)).Where(pid =>
        {
            try
            {
                return File.ReadAllText("/proc/" + pid + "/cmdline").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            }
            catch (IOException)
            {
                return false;
            }
        }).Select(int.Parse).ToArray();

    protected static T Get<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);

    protected static void Frames(int count, float deltaTime = 0.02f)
    {
        for (var i = 0; i < count; i++)
            PlayerLoop.Frame(deltaTime);
    }

    protected static void Press(string key)
    {
        PlayerLoop.Key(key);
        Frames(1);
    }

    protected static void WaitFor(Func<bool> condition)
    {
        var met = condition();
        for (var i = 0; i < 100 && !met; i++)
        {
            Thread.Sleep(100);
            met = condition();
        }
        Assert.True(met);
    }

    [DllImport("libc")]
    static extern int dup(int fd);

    [DllImport("libc")]
    static extern int dup2(int fd, int fd2);

    /// <summary>
    /// What the desktop stand-in prints on stderr while act runs.
    /// </summary>
    protected static string Desktop(Action act)
    {
        var file = Path.GetTempFileName();
        using (var capture = File.OpenWrite(file))
        {
            var stderr = dup(2);
            dup2((int)capture.SafeFileHandle.DangerousGetHandle(), 2);
            try
            {
                act();
            }
            finally
            {
                dup2(stderr, 2);
            }
        }
        return File.ReadAllText(file);
    }
}
