/*
 * The user32 calls that bring the copy already running to the front. GetWindowHandle finds that
 * process's main top-level window even while it is hidden in the tray: the unowned WPF window with
 * a title.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Garrolor.NotificationCenter.Config
{
    internal static class NativeMethods
    {
        /// <summary>
        /// ShowWindow's show commands: 5 shows the window, 9 restores it from minimized.
        /// </summary>
        internal enum SW
        {
            Show = 5,
            Restore = 9
        }

        private delegate bool EnumWindowsProc(IntPtr i_HWnd, IntPtr i_LParam);

        [DllImport("user32.dll")]
        internal static extern bool ShowWindow(IntPtr i_HWnd, SW i_CmdShow);

        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr i_HWnd);

        [DllImport("user32.dll")]
        internal static extern IntPtr SendMessage(IntPtr i_HWnd, int i_Msg, IntPtr i_WParam, IntPtr i_LParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc i_Callback, IntPtr i_LParam);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr i_HWnd, out int i_ProcessId);

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindow(IntPtr i_HWnd, uint i_Cmd);

        [DllImport("user32.dll")]
        private static extern int GetWindowTextLength(IntPtr i_HWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr i_HWnd, StringBuilder i_ClassName, int i_MaxCount);

        internal static IntPtr GetWindowHandle(int i_ProcessId)
        {
            // Asks GetWindow for the owner; a non-zero owner marks a window owned by another, such
            // as a dialog.
            const uint GW_OWNER = 4;
            IntPtr found = IntPtr.Zero;
            // EnumWindows calls back once per top-level window; returning true moves on, false
            // stops, so found keeps the first match.
            EnumWindows((i_HWnd, i_LParam) =>
            {
                // Class names longer than the buffer are cut, which still leaves the prefix for
                // the test below.
                var className = new StringBuilder(256);
                GetWindowThreadProcessId(i_HWnd, out int processId);
                GetClassName(i_HWnd, className, className.Capacity);
                // A window is skipped unless all hold: it belongs to the process, has no owner,
                // has a title, and its class starts with HwndWrapper.
                if (processId != i_ProcessId || GetWindow(i_HWnd, GW_OWNER) != IntPtr.Zero ||
                    GetWindowTextLength(i_HWnd) == 0 || !className.ToString().StartsWith("HwndWrapper"))
                {
                    return true;
                }

                found = i_HWnd;
                return false;
            }, IntPtr.Zero);
            // IntPtr.Zero when no window matched.
            return found;
        }
    }
}
