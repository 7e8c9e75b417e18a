/*
 * Declares the user32 and kernel32 entry points the library calls through platform invoke. They
 * cover finding, inspecting and showing windows, getting and releasing a window's device context,
 * sending messages, beeping, mapping virtual keys, and reading and writing INI files. The class
 * only declares them, so callers must pass valid handles and buffers and keep the Win32 pairing
 * rules themselves.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Curtain.Framework.Windows
{
    /// <summary>
    /// Windows API 声明（user32.dll, kernel32）
    /// </summary>
    internal static class Win32
    {
        [DllImport("user32.dll")]
        internal static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

        /// <summary>
        /// The HandleRef overload keeps the object owning the handle alive until the native call
        /// returns.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr GetWindow(HandleRef hWnd, int uCmd);

        /// <summary>
        /// A device context got here must be handed back with ReleaseDC on the same window handle.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        internal static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern bool IsWindowVisible(IntPtr hWnd);

        /// <summary>
        /// This posts the show request and returns without waiting for the target window's thread
        /// to handle it.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        internal static extern bool MessageBeep(int uType);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern uint MapVirtualKey(uint uCode, uint uMapType);

        /// <summary>
        /// CharSet.Auto picks the wide-character versions on current Windows; the profile calls
        /// write to and read from the INI file named by filePath.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        internal static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Returns the number of characters copied into retVal, which holds at most size
        /// characters; defVal is copied when the key is missing.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        internal static extern int GetPrivateProfileString(string section, string key, string defVal, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Auto)]
        internal static extern int GetPrivateProfileString(string section, string key, string defVal, byte[] retVal, int size, string filePath);
    }
}
