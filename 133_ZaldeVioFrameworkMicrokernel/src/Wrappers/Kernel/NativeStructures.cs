using System;
using System.Runtime.InteropServices;

namespace ZaldeVio.Framework.Microkernel.Wrappers.Kernel
{
    /// <summary>Win32 SECURITY_ATTRIBUTES, as CreateProcess takes it.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SecurityAttributes
    {
        public int Length = Marshal.SizeOf(typeof(SecurityAttributes));
        public IntPtr SecurityDescriptor;
        public bool InheritHandle;
    }

    /// <summary>Win32 STARTUPINFO.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class StartupInfo
    {
        public int cb = Marshal.SizeOf(typeof(StartupInfo));
        public string lpReserved;
        public string lpDesktop;
        public string lpTitle;
        public int dwX;
        public int dwY;
        public int dwXSize;
        public int dwYSize;
        public int dwXCountChars;
        public int dwYCountChars;
        public int dwFillAttribute;
        public int dwFlags;
        public short wShowWindow;
        public short cbReserved2;
        public IntPtr lpReserved2;
        public IntPtr hStdInput;
        public IntPtr hStdOutput;
        public IntPtr hStdError;
    }

    /// <summary>Win32 PROCESS_INFORMATION, filled by CreateProcess.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ProcessInformation
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public int dwProcessId;
        public int dwThreadId;
    }
}
