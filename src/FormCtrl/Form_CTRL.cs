/*
 * Wraps Win32 user32 calls and WinForms helpers to find a process's main window, bring it to the
 * front, read and move window rectangles, and sample the screen pixel under the mouse. Every
 * member is static with no shared state. WakeupWindow runs the longest chain: GetPreviousProcess
 * picks a titled process by name, ActiveProcess compares it with the foreground owner, and
 * ForegroundWindow restores and focuses it before a second check.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;


namespace FormCtrl
{
    /// <summary>
    /// Static helper set; every extern and wrapper works on raw window handles, so a stale or zero
    /// handle just gives a failed call rather than an exception from the API itself.
    /// </summary>
    class Form_CTRL
    {
        [DllImport("user32.dll")]
        public static extern System.IntPtr GetForegroundWindow();

        // gets the PID of the process the window belongs to
        [DllImport("user32.dll")]
        public static extern int GetWindowThreadProcessId(System.IntPtr hWnd, out int lpdwProcessId);

        [DllImport("user32.dll")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int length);

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// Win32 show-command values for ShowWindow and ShowWindowAsync; ForegroundWindow passes
        /// SW_RESTORE (9) to un-minimize a window.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_NORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_MAXIMIZE = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_SHOW = 5;
        private const int SW_MINIMIZE = 6;
        private const int SW_SHOWMINNOACTIVE = 7;
        private const int SW_SHOWNA = 8;
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;
        private const int SW_FORCEMINIMIZE = 11;
        private const int SW_MAX = 11;


        /// <summary>
        /// Mirrors the Win32 RECT in screen coordinates; right and bottom are edges, not sizes, so
        /// a window at left 100, right 740 is 640 pixels wide.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("User32.Dll")]
        static extern int GetWindowRect(System.IntPtr hWnd, out RECT rect);

        [DllImport("User32.dll")]
        private static extern int MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, int bRepaint);

        [DllImport("User32.Dll", CharSet = CharSet.Unicode)]
        public static extern int GetClassName(System.IntPtr hWnd, System.Text.StringBuilder s, int nMaxCount);

        [DllImport("User32.Dll")]
        static extern int GetParent(System.IntPtr hWnd);

        [DllImport("User32.Dll")]
        private static extern IntPtr GetDesktopWindow();

        [DllImport("User32.Dll")]
        private static extern Int32 ShowWindow(IntPtr hWnd, Int32 nCmdShow);


        /// <summary>
        /// Maps the foreground window to its owning process via its PID; GetProcessById throws if
        /// that process has already exited.
        /// </summary>
        public static Process ActiveProcess()
        {
            IntPtr activeWindowsHandle = GetForegroundWindow();
            Int32 activeProcessID;

            GetWindowThreadProcessId(activeWindowsHandle, out activeProcessID);
            return System.Diagnostics.Process.GetProcessById(activeProcessID);
        }
        public static IntPtr ActiveWindow()
        {
            return GetForegroundWindow();
        }
        public static Process GetProcess(IntPtr hWnd)
        {
            Int32 activeProcessID;
            Form_CTRL.GetWindowThreadProcessId(hWnd, out activeProcessID);
            return System.Diagnostics.Process.GetProcessById(activeProcessID);
        }
        /// <summary>
        /// Restores a minimized window first, since focusing it while iconic would leave it
        /// minimized, then focuses it only if it is visible.
        /// </summary>
        public static void ForegroundWindow(IntPtr hWnd)
        {
            if (IsIconic(hWnd))
            {
                ShowWindowAsync(hWnd, SW_RESTORE);
            }
            if (IsWindowVisible(hWnd))
            {
                SetForegroundWindow(hWnd);
            }
        }
        /// <summary>
        /// Returns the first process with this name whose main window has a non-empty title,
        /// skipping background instances; null when none qualifies.
        /// </summary>
        public static Process GetPreviousProcess(string s)
        {
            Process[] p = Process.GetProcessesByName(s);
            if (p.Length > 0)
            {
                foreach (Process process in p)
                {
                    if (process.MainWindowTitle.Length > 0)
                    {
                        return process;
                    }
                }
            }
            return null;
        }
        public enum eActiveError
        {
            OK,
            NoProcess,
            WakeupError,
            FailActive,
        }


        /// <summary>
        /// Compares by process name, not PID, so another instance with the same name being in front
        /// also counts as OK.
        /// </summary>
        public static eActiveError WakeupWindow(string s, bool processCheck=false, bool colorCheck=false)
        {
            Process orgp = GetPreviousProcess(s);
            if (orgp == null)
            {
                return eActiveError.NoProcess;
            }
            Process activeProcess = Form_CTRL.ActiveProcess();
            if (activeProcess.ProcessName != orgp.ProcessName)
            {
                Form_CTRL.ForegroundWindow(orgp.MainWindowHandle);
                // ShowWindowAsync only posts the restore, so the pause gives the restore and focus
                // change time to land before the foreground owner is read again.
                Thread.Sleep(100);
                activeProcess = Form_CTRL.ActiveProcess();
                if (activeProcess.ProcessName != orgp.ProcessName)
                {
                    return eActiveError.FailActive;
                }
            }

            return eActiveError.OK;
        }

        /// <summary>
        /// Returns the screen rectangle of the first same-named process whose main window is
        /// visible; if none is visible, the preset values set here come back unchanged.
        /// </summary>
        public static RECT GetProcessRect(string name)
        {
            RECT rect=new RECT();
            rect.left=-1; rect.top=-1; rect.right=-1; rect.bottom=1;
            Process[] p = Process.GetProcessesByName(name);
            foreach (Process process in p)
            {
                if (Form_CTRL.IsWindowVisible(process.MainWindowHandle))
                {
                    Form_CTRL.GetWindowRect(process.MainWindowHandle, out rect);
                    return rect;
                }
            }
            return rect;
        }
        /// <summary>
        /// Reads the rectangle of this process's main window directly, with no visibility check.
        /// </summary>
        public static RECT GetProcessRect(Process p)
        {
            RECT rect = new RECT();
            rect.left = -1; rect.top = -1; rect.right = -1; rect.bottom = 1;
            Form_CTRL.GetWindowRect(p.MainWindowHandle, out rect);
            return rect;
        }
      
        /// <summary>
        /// Copies the single screen pixel under the cursor into a 1x1 bitmap and reads it back;
        /// both the Graphics and the Bitmap are disposed before returning.
        /// </summary>
        public static Color GetMousePointColor()
        {
            var bitmap = new Bitmap(1, 1);

            var mousePosition = System.Windows.Forms.Cursor.Position;
            var x = mousePosition.X;

            var y = Cursor.Position.Y;
            var captureGraphics = Graphics.FromImage(bitmap);
            captureGraphics.CopyFromScreen(new Point(x, y), new Point(0, 0), new Size(1, 1));
            captureGraphics.Dispose();

            var pixelColor = bitmap.GetPixel(0, 0);
            bitmap.Dispose();
            return pixelColor;
        }
        /// <summary>
        /// Size of the primary monitor only, not the whole virtual desktop.
        /// </summary>
        public static Size GetDesktopSize()
        {
            return SystemInformation.PrimaryMonitorSize;
        }
    

        public static Rectangle GetWorkingArea()   //タスクバーを使わない最大値
        {
            return SystemInformation.WorkingArea;
        }
        /// <summary>
        /// Takes width and height, not right and bottom, so a RECT must be converted as right minus
        /// left; repaint is passed as 1 so the window redraws at its new place.
        /// </summary>
        public static void Move_Window(IntPtr hWnd, int x, int y, int nWidth, int nHeight)
        {
            Form_CTRL.MoveWindow(hWnd, x, y, nWidth, nHeight, 1);
        }
    }


}
