/*
 * Exception for performance counter failures; it can be built only from a message or, through the
 * protected constructor, from serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    [Serializable]
    public class ZaldeVioPerformanceCounterException : Exception
    {
        public ZaldeVioPerformanceCounterException(string message) : base(message)
        {
        }

        protected ZaldeVioPerformanceCounterException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
