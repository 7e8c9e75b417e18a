using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Curtain.Framework.Windows
{
    /// <summary>
    /// Thin managed wrappers over the Win32 declarations. The INI calls turn the returned counts
    /// into bools.
    /// </summary>
    public static class WindowsAPI
    {
        /// <summary>
        /// 空句柄引用
        /// </summary>
        public static HandleRef NullHandleRef = new HandleRef(null, IntPtr.Zero);

        /// <summary>
        /// 和指定窗口有特定关系（如Z序或所有者）的窗口句柄
        /// GW_HWNDFIRST 与指定窗口同类型的窗口中Z序最高的窗口句柄
        /// GW_HWNDLAST 与指定窗口同类型的窗口中Z序最低的窗口句柄
        /// GW_HWNDNEXT 在窗口管理器的内部窗口列表中与指定窗口关联的下一个窗口的句柄
        /// GW_HWNDPREV 在窗口管理器的内部窗口列表中与指定窗口关联的前一个窗口的句柄
        /// GW_OWNER 指定的窗口的所有者窗口句柄
        /// GW_CHILD 指定的窗口的第一个子窗口的句柄
        /// </summary>
        /// <param name="hWnd">窗口句柄</param>
        /// <param name="uCmd"></param>
        /// <returns></returns>
        public static IntPtr GetWindow(IntPtr hWnd, int uCmd)
        {
            // Returns IntPtr.Zero when no window has the requested relation.
            return Win32.GetWindow(hWnd, uCmd);
        }

        /// <summary>
        /// 和指定窗口有特定关系（如Z序或所有者）的窗口句柄
        /// GW_HWNDFIRST 与指定窗口同类型的窗口中Z序最高的窗口句柄
        /// GW_HWNDLAST 与指定窗口同类型的窗口中Z序最低的窗口句柄
        /// GW_HWNDNEXT 在窗口管理器的内部窗口列表中与指定窗口关联的下一个窗口的句柄
        /// GW_HWNDPREV 在窗口管理器的内部窗口列表中与指定窗口关联的前一个窗口的句柄
        /// GW_OWNER 指定的窗口的所有者窗口句柄
        /// GW_CHILD 指定的窗口的第一个子窗口的句柄
        /// </summary>
        /// <param name="hWnd">窗口句柄</param>
        /// <param name="uCmd"></param>
        /// <returns></returns>
        public static IntPtr GetWindow(HandleRef hWnd, int uCmd)
        {
            return Win32.GetWindow(hWnd, uCmd);
        }

        /// <summary>
        /// 根据句柄获取窗口的设备上下文句柄
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        public static IntPtr GetWindowDC(IntPtr hWnd)
        {
            // The returned DC must be released with ReleaseDC, passing the same window handle.
            return Win32.GetWindowDC(hWnd);
        }


        /// <summary>
        /// 通过窗体句柄、类名和窗体名称，获得该窗体的句柄
        /// </summary>
        /// <param name="lpClassName">窗体类名，默认为NULL</param>
        /// <param name="lpWindowName">窗体名称，默认为NULL</param>
        /// <returns></returns>
        public static IntPtr FindWindow(string lpClassName, string lpWindowName)
        {
            // Either argument may be null to match any class or any title.
            return Win32.FindWindow(lpClassName, lpWindowName);
        }

        /// <summary>
        /// 通过窗体句柄、类名和窗体名称，获得该窗体的句柄
        /// </summary>
        /// <param name="hwndParent">父窗体句柄，默认为NULL</param>
        /// <param name="hwndChildAfter">子窗体句柄</param>
        /// <param name="lpszClass">窗体类名，默认为NULL</param>
        /// <param name="lpszWindow">窗体名称，默认为NULL</param>
        /// <returns></returns>
        public static IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow)
        {
            // An hwndChildAfter of IntPtr.Zero starts the search from the first child.
            return Win32.FindWindowEx(hwndParent, hwndChildAfter, lpszClass, lpszWindow);
        }

        /// <summary>
        /// 获取当前拥有输出焦点的窗口句柄
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetForegroundWindow()
        {
            return Win32.GetForegroundWindow();
        }

        /// <summary>
        /// 激活指定句柄的窗口，若窗口不可见则使其可见，若窗口被最小化或最大化则将其复原
        /// </summary>
        /// <param name="hWnd">要激活的窗口句柄</param>
        /// <returns>返回该窗口是否被激活，true为激活，false为未激活</returns>
        public static Boolean WakeupWindow(IntPtr hWnd)
        {
            // A zero handle is refused up front.
            if (hWnd == IntPtr.Zero)
            {
                return false;
            }
            // Only a minimized or hidden window is restored. A visible, normal window goes
            // straight to the foreground step.
            if (Win32.IsIconic(hWnd) || !Win32.IsWindowVisible(hWnd))
            {
                // The async variant posts the request and does not wait for the target window to
                // process it.
                Win32.ShowWindowAsync(hWnd, 9);
            }
            // Windows may refuse a foreground change. False is then returned even if the window
            // was restored.
            return Win32.SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// 释放设备上下文环境（DC）供其他应用程序使用。函数的效果与设备上下文环境类型有关
        /// </summary>
        /// <param name="hWnd">窗口句柄</param>
        /// <param name="hDC">设备上下文环境句柄</param>
        /// <returns>0,表示没有进行释放；1,表示DC被释放；其他值r,表示出错</returns>
        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            return Win32.ReleaseDC(hWnd, hDC);
        }

        /// <summary>
        /// 播放系统的提示音
        /// </summary>
        /// <param name="type">蜂鸣音的类型</param>
        /// <returns></returns>
        public static Boolean MessageBeep(BeepType type)
        {
            return Win32.MessageBeep((int)type);
        }

        #region 发送消息
        /// <summary>
        /// 用于向指定窗体发送消息。
        /// </summary>
        /// <param name="c">窗体对象</param>
        /// <param name="msg">消息ID</param>
        /// <param name="wParam">消息WParam参数</param>
        /// <param name="lParam">消息LParam参数</param>
        /// <returns></returns>
        public static IntPtr SendMessage(Control c, Int32 msg, Int32 wParam, Int32 lParam)
        {
            // HandleRef keeps c alive until the call returns. Reading c.Handle creates the window
            // handle if it does not exist yet.
            return Win32.SendMessage(new HandleRef(c, c.Handle), msg, wParam, lParam);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="hWnd">接收该消息的那个窗口的处理</param>
        /// <param name="msg">消息ID</param>
        /// <param name="wParam">消息WParam参数</param>
        /// <param name="lParam">消息LParam参数</param>
        /// <returns></returns>
        public static IntPtr SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, Int32 lParam)
        {
            // Blocks until the target window has processed the message.
            return Win32.SendMessage(hWnd, msg, wParam, lParam);
        }
        #endregion

        #region INI操作
        /// <summary>
        /// 写INI文件
        /// </summary>
        /// <param name="section">小节名</param>
        /// <param name="key">项名</param>
        /// <param name="val">项的值</param>
        /// <param name="filePath">文件名</param>
        /// <returns></returns>
        public static bool WriteINI(String section, String key, String val, string filePath)
        {
            // The underlying call returns nonzero on success, so true means the value was written.
            return Win32.WritePrivateProfileString(section, key, val, filePath) > 0;
        }

        /// <summary>
        /// 读取INI
        /// </summary>
        /// <param name="section">小节名</param>
        /// <param name="key">项名</param>
        /// <param name="defVal">项的默认值</param>
        /// <param name="retVal">返回值</param>
        /// <param name="size">返回值大小</param>
        /// <param name="filePath">文件名</param>
        /// <returns></returns>
        public static Boolean ReadINI(String section, String key, String defVal, StringBuilder retVal, int size, string filePath)
        {
            // The result is the count of characters copied, so an existing key with an empty value
            // also gives false. size must not exceed the capacity of retVal.
            return Win32.GetPrivateProfileString(section, key, defVal, retVal, size, filePath) > 0;
        }

        /// <summary>
        /// 读取INI
        /// </summary>
        /// <param name="section">小节名</param>
        /// <param name="key">项名</param>
        /// <param name="defVal">项的默认值</param>
        /// <param name="retVal">返回值</param>
        /// <param name="size">返回值大小</param>
        /// <param name="filePath">文件名</param>
        /// <returns></returns>
        public static Boolean ReadINI(String section, String key, String defVal, byte[] retVal, int size, string filePath)
        {
            // The same count rule applies to the byte buffer. size must not exceed its length.
            return Win32.GetPrivateProfileString(section, key, defVal, retVal, size, filePath) > 0;
        }
        #endregion


        /// <summary>
        /// 将给出的虚拟键转换为字符或通过指定转换映射检索与定向数字键相关的代码
        /// </summary>
        /// <param name="key">要转换的按键</param>
        /// <returns></returns>
        public static Char KeysToChar(Keys key)
        {
            // A dead key comes back with its top bit set; the character is in the low bits.
            return Convert.ToChar(Win32.MapVirtualKey((uint)key, 2u) & 0x7FFFFFFFu);
        }
    }
}
