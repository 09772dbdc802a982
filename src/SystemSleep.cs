/*
 * Wraps the kernel32 SetThreadExecutionState call to keep the system, and optionally the display,
 * from sleeping while the calling thread runs.
 */
using System;
using System.Runtime.InteropServices;

namespace HikkoshiServer
{
    /// <summary>
    /// kernel32 SetThreadExecutionState のフラグ
    /// </summary>
    [Flags]
    public enum ExecutionState : uint
    {
        SystemRequired = 0x1,
        DisplayRequired = 0x2,
        Continuous = 0x80000000
    }

    public static class SystemSleep
    {
        [DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        static extern ExecutionState SetThreadExecutionState(ExecutionState esFlags);

        
        public static void PreventForCurrentThread(bool keepDisplayOn = true)
        {
            // Continuous keeps these flags in effect until the same thread calls again with other
            // flags, instead of resetting the idle timer only once.
            SetThreadExecutionState(keepDisplayOn
         ? ExecutionState.Continuous | ExecutionState.SystemRequired | ExecutionState.DisplayRequired
         : ExecutionState.Continuous | ExecutionState.SystemRequired);
        }        
    }
}
