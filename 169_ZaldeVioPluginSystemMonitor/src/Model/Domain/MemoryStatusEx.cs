using System.Runtime.InteropServices;

namespace ZaldeVio.Plugin.SystemMonitor.Model.Domain
{
    /// <summary>
    /// Win32 MEMORYSTATUSEX, filled by GlobalMemoryStatusEx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MemoryStatusEx
    {
        public uint Length = (uint)Marshal.SizeOf(typeof(MemoryStatusEx));
        public uint MemoryLoad;
        public ulong TotalPhysical;
        public ulong AvailablePhysical;
        public ulong TotalPageFile;
        public ulong AvailablePageFile;
        public ulong TotalVirtual;
        public ulong AvailableVirtual;
        public ulong AvailableExtendedVirtual;
    }
}
