/*
 * A COM-visible data holder for a logo package: an id, a flag byte and a 512-byte buffer allocated
 * per instance.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvaBex
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("10F609CC-5903-469B-8233-6EC488FD20D5")]
    sealed class LOGO_PACKAGE
    {
        public int id;
        public byte dataFlag;
        public byte[] packageData = new byte[512];
    }
}
