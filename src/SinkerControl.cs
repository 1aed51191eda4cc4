/*
 * Singleton that, in Init, creates and starts a SilentRunner whose load delegate launches a helper
 * process. Pressing v broadcasts a popup command, and the runner is closed when the application
 * quits. Init must run before Update or OnApplicationQuit, because both use runner.
 */
using System.Runtime.InteropServices;
using Syncr;
using UnityEngine;

public class SinkerControl : MonoSingleton<SinkerControl>
{
    SilentRunner runner;

    [DllImport("kernel32")]
    static extern bool AllocConsole();
    void LoadDelegate()
    {
        SilentRunner.StartProcess("TileApp");
        Debug.Log("Running load delegate");
    }

    public override void Init()
    {
        runner = new SilentRunner(LoadDelegate);
        runner.Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("v"))
        {
            runner.BroadcastMessage("SPAWNPOPUP 100 100 200 500 C:\\Users\\viewer\\Desktop\\popup.png");
        }
    }

    private void OnApplicationQuit()
    {
        runner.Close();
    }
}
