/*
 * Holds native DLL names for interop and a kernel wrapper that detaches the console and creates
 * processes with the Win32 CreateProcess parameters.
 */
using System;
using System.Security;
using System.Text;

namespace ZaldeVio.Framework.Microkernel.Wrappers.Kernel
{
    internal static class ExternDll
    {
        public const string Advapi32 = "advapi32.dll";
        public const string Kernel32 = "kernel32.dll";
    }

    public interface IKernel
    {
        bool FreeConsole();

        /// <summary>
        /// commandLine is a StringBuilder because Win32 CreateProcess may modify the command-line
        /// buffer in place.
        /// </summary>
        bool CreateProcess(
            string applicationName,
            StringBuilder commandLine,
            SecurityAttributes processAttributes,
            SecurityAttributes threadAttributes,
            bool inheritHandles,
            int creationFlags,
            IntPtr environment,
            string currentDirectory,
            StartupInfo startupInfo,
            ProcessInformation processInformation
        );
    }
}
