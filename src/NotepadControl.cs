using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;

public class NotepadControl : MonoBehaviour
{
    [DllImport("user32.dll")]
    static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

    [DllImport("user32.dll")]
    static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, string lParam);

    private const int WM_SETTEXT = 0x000C;

    Process notepadProc;
    IntPtr notepadWindow;

    public void SpawnNotepad()
    {
        notepadProc = Process.Start("notepad.exe");
        notepadProc.WaitForInputIdle();

        // If several windows match, the last one listed wins.
        foreach (var w in WindowManager.instance.GetWindowsThatContain("Notepad"))
            notepadWindow = w;
    }

    /// <summary>
    /// Empties the text of Notepad's edit box.
    /// </summary>
    public void ClearLines()
    {
        SendMessage(FindWindowEx(notepadWindow, IntPtr.Zero, "Edit", null), WM_SETTEXT, IntPtr.Zero, "");
    }
}
