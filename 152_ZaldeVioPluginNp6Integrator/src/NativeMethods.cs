/*
 * P/Invoke declarations for LoadLibraryW from kernel32 and for Run and cleanUpProcess, which
 * UpdtMainCore.dll exports with the cdecl convention.
 */
using System;
using System.Runtime.InteropServices;

namespace ZaldeVio.Plugin.Np6Integrator
{
    internal static class NativeMethods
    {
        public const string UpdtMainCoreDll = "UpdtMainCore.dll";

        #region Methods

        /// <summary>
        /// Returns the module handle, or IntPtr.Zero on failure; with SetLastError false, the error
        /// code is not captured for Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern IntPtr LoadLibraryW([In, MarshalAs(UnmanagedType.LPWStr)] string lpLibFileName);

        /// <summary>
        /// The callback delegate passed here must stay referenced for as long as native code may
        /// invoke it.
        /// </summary>
        [DllImport(UpdtMainCoreDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int Run(string cmdlin, UpdtMainCore.SetNewCommandCallback setNewCommand);

        [DllImport(UpdtMainCoreDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void cleanUpProcess(int who);
        #endregion
    }
}
