/*
 * Thin managed wrappers over two User32 functions that take and return the project's enums instead
 * of raw integers.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Security;

public static class WinAPI
{
    [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Auto, ThrowOnUnmappableChar = true)]
    static extern int MessageBox(System.IntPtr hWnd, string text, string caption, uint type);
    /// <summary>
    /// A zero window handle leaves the box without an owner window. The type enum is passed as the
    /// flags, and the return code is cast back to MessageBoxResult.
    /// </summary>
    public static MessageBoxResult MessageBox(string message, string caption, MessageBoxType type)
    {
        return (MessageBoxResult)MessageBox(System.IntPtr.Zero, message, caption, (uint)type);
    }

    [DllImport("User32.dll")]
    static extern int GetSystemMetrics(int index);

    public static int GetSystemMetrics(SystemMetricsType type)
    {   
        return GetSystemMetrics((int)type);
    }
}
