using System;
using System.Runtime.InteropServices;

public class TransparentWindow : MonoSingleton<TransparentWindow>
{
    [DllImport("user32.dll")]
    static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    static extern int SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int cx, int cy, int uFlags);

    static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
    const int SWP_NOSIZE = 0x1;
    const int SWP_NOMOVE = 0x2;

    IntPtr playerWindow;

    void Start()
    {
        playerWindow = GetActiveWindow();
    }

    /// <summary>
    /// Puts the player's window above all others, where it is.
    /// </summary>
    public void SetTopMost()
    {
        SetWindowPos(playerWindow, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE);
    }
}
