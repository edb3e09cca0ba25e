/*
 * Turns one named privilege on or off for a process token in three advapi32 steps: it opens the
 * token with query and adjust rights, looks up the privilege's LUID, then applies a one-entry
 * privilege list.
 */
using System;
using System.Runtime.InteropServices;

namespace BribeRix.Provisioning.Windows.Shared.PowerShell
{
    public class TokenPrivileges
    {
        private const int SE_PRIVILEGE_ENABLED = 0x00000002;
        private const int SE_PRIVILEGE_DISABLED = 0x00000000;
        private const int TOKEN_QUERY = 0x00000008;
        private const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;

        /// <summary>
        /// Pack = 1 keeps Count, Luid and Attr contiguous, so the struct matches a one-entry
        /// TOKEN_PRIVILEGES block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct TokPriv1Luid
        {
            public int Count;
            public long Luid;
            public int Attr;
        }

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool AdjustTokenPrivileges
            (IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

        public static bool EnablePrivilege(long process, string privilege, bool disable)
        {
            var htok = new IntPtr(process);
            var retVal = IntPtr.Zero;
            var result = OpenProcessToken(htok, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref retVal);
            var tp = new TokPriv1Luid();
            tp.Count = 1;
            tp.Luid = 0;
            // An attribute of zero clears the enabled flag, so passing disable as true switches
            // the privilege off.
            tp.Attr = disable ? SE_PRIVILEGE_DISABLED : SE_PRIVILEGE_ENABLED;
            result = LookupPrivilegeValue(null, privilege, ref tp.Luid);
            // The returned value comes from this call alone because the earlier results are
            // overwritten. The zero length and null pointers skip capturing the previous privilege
            // state.
            result = AdjustTokenPrivileges(retVal, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);

            return result;
        }
    }
}
