// Stand-in for ManagedEsent's Microsoft.Isam.Esent.Interop.EsentDataException: the ESENT error family that reports
// corrupted data. Nothing here raises it (the stand-in Raven server keeps JSON files, not ESENT databases).
using System;

namespace Microsoft.Isam.Esent.Interop
{
    public class EsentDataException : Exception
    {
    }
}
