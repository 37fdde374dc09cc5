/*
 * Declares the kernel32 calls for creating, signalling, resetting, waiting on and closing Win32
 * event handles. The two CreateEvent overloads differ only in marshalling. One takes a
 * SecurityAttributes block and a name string. The other takes raw pointers, where IntPtr.Zero
 * means default security and an unnamed event.
 */
using System;
using System.Runtime.InteropServices;

namespace Gardalia.Win32
{
    /// <summary>
    /// The kernel32 event calls, in the forms that WaitObject makes them.
    /// </summary>
    public static class WinAPI
    {
        public const uint WAIT_ABANDONED = 0x80;

        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateEvent(SecurityAttributes lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, IntPtr lpName);

        [DllImport("kernel32.dll")]
        public static extern bool SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll")]
        public static extern bool ResetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll")]
        public static extern uint WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);
    }
}
