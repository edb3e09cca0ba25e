/*
 * Declares four Cdecl imports of native logging functions, one per level (debug, info, warning,
 * fatal), each taking a single message string. The scanner driver uses three of them.
 */
using System.Runtime.InteropServices;

namespace ZaldeVio.Drivers
{
    internal static class NativeMethods
    {
        [DllImport("garmeRa.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void logDebugCSharp(string message);

        [DllImport("garmeRa.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void logInfoCSharp(string message);

        [DllImport("garmeRa.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void logWarningCSharp(string message);

        [DllImport("garmeRa.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void logFatalCSharp(string message);
    }
}
