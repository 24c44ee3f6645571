/*
 * Declares the user32 window-placement calls and the native structures they fill, so a window's
 * normal bounds and show state can be read and set back through GetWindowPlacement and
 * SetWindowPlacement, while SetForegroundWindow brings a window to the front.
 */
using System;
using System.Runtime.InteropServices;

namespace MilaTix.Common.WindowsApi
{
    /// <summary>The Windows API calls that read and set a window's placement (normal bounds and show state).</summary>
    public static class WindowPlacement
    {
        /// <summary>
        /// The values are the native show-window codes and must not be renumbered; Restore is 9,
        /// not the next number after Maximize.
        /// </summary>
        public enum ShowWindowCommands
        {
            Hide = 0,
            Normal = 1,
            ShowMinimized = 2,
            Maximize = 3,
            Restore = 9
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        /// <summary>
        /// Sequential layout keeps the fields in the native order Left, Top, Right, Bottom that
        /// user32 expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// With Left 100 and Right 900 the width is 800.
            /// </summary>
            public int Width => Right - Left;
            public int Height => Bottom - Top;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            /// <summary>
            /// Must hold the structure's size (Marshal.SizeOf) before either call, or user32
            /// rejects the structure.
            /// </summary>
            public int Length;
            public int Flags;
            public ShowWindowCommands ShowCmd;
            public POINT MinPosition;
            public POINT MaxPosition;
            public RECT NormalPosition;
        }

        /// <summary>
        /// SetLastError lets the cause of a false result be read through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
