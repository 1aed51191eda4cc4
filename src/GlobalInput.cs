using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using UnityEngine;

/// <summary>
/// Raises OnKeyPress once for each key that goes down on the desktop, whether or not the player has
/// the focus.
/// </summary>
public class GlobalInput : MonoBehaviour
{
    public static event Action<Keys> OnKeyPress;

    [DllImport("user32.dll")]
    static extern short GetAsyncKeyState(int vKey);

    bool[] wasDown = new bool[256];

    void Update()
    {
        for (int k = 1; k < wasDown.Length; k++)
        {
            bool down = (GetAsyncKeyState(k) & 0x8000) != 0;
            if (down && !wasDown[k])
                OnKeyPress?.Invoke((Keys)k);
            wasDown[k] = down;
        }
    }
}
