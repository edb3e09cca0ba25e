using System.Runtime.InteropServices;
using ZaldeVio.Plugin.SystemMonitor.Model.Domain;

namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    /// <summary>
    /// The Windows calls SystemStatus reads memory and disk figures with (kernel32).
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GlobalMemoryStatusEx([In, Out] MemoryStatusEx buffer);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetDiskFreeSpaceEx(string directoryName, out ulong freeBytesAvailable,
            out ulong totalNumberOfBytes, out ulong totalNumberOfFreeBytes);
    }
}
