using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace CalriNia.USBDevices
{
    /// <summary>
    /// Calls into user32.dll, which exists on Windows only.
    /// </summary>
    public class User32Class
    {
        public static User32Class Instance { get; } = new User32Class();
        private const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern int NativeSetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        public int SetForegroundWindow(IntPtr handle)
        {
            return NativeSetForegroundWindow(handle);
        }

        /// <summary>
        /// Presses the virtual keys in order and releases them in reverse.
        /// </summary>
        public void SendKeys(List<byte> keys)
        {
            foreach (var key in keys)
                keybd_event(key, 0, 0, UIntPtr.Zero);
            foreach (var key in Enumerable.Reverse(keys))
                keybd_event(key, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
        }
    }
}
