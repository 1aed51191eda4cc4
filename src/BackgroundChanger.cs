using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Sets the desktop wallpaper from a background thread: each time ChangeFlag is raised, a random path
/// of imagePaths, until CloseFlag is raised.
/// </summary>
public class BackgroundChanger
{
    [DllImport("user32.dll")]
    static extern bool SystemParametersInfo(uint uiAction, uint uiParam, string pvParam, uint fWinIni);

    private const uint SPI_SETDESKWALLPAPER = 0x14;
    private const uint SPIF_UPDATEINIFILE = 0x01;
    private const uint SPIF_SENDCHANGE = 0x02;

    public List<string> imagePaths = new List<string>();
    public volatile bool ChangeFlag;
    public volatile bool CloseFlag;
    System.Random rng = new System.Random();

    public void Start()
    {
        new Thread(() =>
        {
            while (!CloseFlag)
            {
                if (ChangeFlag)
                {
                    ChangeFlag = false;
                    SetRemember(imagePaths[rng.Next(imagePaths.Count)]);
                }
                Thread.Sleep(50);
            }
        }) { IsBackground = true }.Start();
    }

    public void SetRemember(string path)
    {
        SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDCHANGE);
    }
}
