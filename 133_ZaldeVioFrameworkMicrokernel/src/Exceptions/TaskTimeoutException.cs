/*
 * An exception whose message states the timeout an operation failed to finish within.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Exceptions
{
    [Serializable]
    public class TaskTimeoutException : Exception
    {
        public TaskTimeoutException(TimeSpan timeout)
            : base("The operation was not completed within {0}.".Fmt(timeout))
        {
        }
    }
}
