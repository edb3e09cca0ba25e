/*
 * Adapts the RegisterFilter export of clrdump.dll to IClrDump and maps any nonzero native result
 * to true.
 */
using System.Runtime.InteropServices;

namespace ZaldeVio.Framework.Microkernel.MiniDump
{
    public class ClrDumpWrapper : IClrDump
    {
        bool IClrDump.RegisterFilter(string fileName, int dumpType)
        {
           return RegisterFilter( fileName, dumpType) != 0;
        }

        /// <summary>
        /// CharSet.Unicode passes the file name to the native code as a UTF-16 string.
        /// </summary>
        [DllImport("clrdump.dll", CharSet = CharSet.Unicode, SetLastError=true)]
        private static extern int RegisterFilter( string fileName, int dumpType );
    }
}
