using System;
using Microsoft.Isam.Esent.Interop;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class ExceptionExtensions
    {
        private const string EsentException = "Microsoft.Isam.Esent.Interop.";

        /// <summary>
        /// Checks the exception for indications that it was caused by a 
        /// database corruption issue.
        /// </summary>
        public static bool IndicatesDatabaseCorruption(this Exception exception)
        {
            if (exception == null)
            {
                return false;
            }

            // Any ESENT data exception counts as corruption, whatever its message.
            if (exception is EsentDataException)
            {
                return true;
            }

            // Otherwise the message is searched for the ESENT interop namespace, ignoring case,
            // which also matches wrapped ESENT errors whose text names that namespace.
            return (exception.Message.IndexOf(EsentException, StringComparison.InvariantCultureIgnoreCase) != -1);
        }
    }
}
