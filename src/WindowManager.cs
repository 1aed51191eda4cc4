using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

public class WindowManager : MonoSingleton<WindowManager>
{
    delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll")]
    static extern bool EnumWindows(EnumWindowsProc enumProc, IntPtr lParam);

    [DllImport("user32.dll")]
    static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

    /// <summary>
    /// Every top-level window whose title contains text, in the desktop's order.
    /// </summary>
    public List<IntPtr> GetWindowsThatContain(string text)
    {
        var windows = new List<IntPtr>();
        EnumWindows((hWnd, lParam) =>
        {
            var title = new StringBuilder(256);
            GetWindowText(hWnd, title, title.Capacity);
            if (title.ToString().Contains(text))
                windows.Add(hWnd);
            return true;
        }, IntPtr.Zero);
        return windows;
    }
}
