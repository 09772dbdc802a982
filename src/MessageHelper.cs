/*
 * Declares two user32 window functions through P/Invoke, for showing a window and bringing it to
 * the front.
 */
using System;
using System.Runtime.InteropServices;

namespace HikkoshiServer
{
    public static class MessageHelper
    {
        [DllImport("User32.dll", SetLastError = true)]
        internal static extern bool ShowWindow(IntPtr windowHandle, int nCmdShow);

        [DllImport("User32.dll", SetLastError = true)]
        internal static extern bool SetForegroundWindow(IntPtr windowHandle);
    }
}
