/*
 * Defines the exception raised when an offer is outside its valid period, with the offer id in its
 * message. Besides that id constructor, it has the standard exception constructors, including the
 * one used for serialization.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace ZaldeVio.Framework.Exceptions
{
    /// <summary>
    /// Serializable works together with the protected constructor below, so the exception can be
    /// serialized and rebuilt on the other side.
    /// </summary>
    [Serializable]
    public class OfferInvalidPeriodException : Exception
    {
        #region Constructors and Destructors

        // For guidelines regarding the creation of new exception types, see    
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dncscol/html/csharp07192001.asp

        public OfferInvalidPeriodException(int id)
            : base("Offer Out of valid period: {0}".Fmt(id))
        {
        }

        public OfferInvalidPeriodException()
        {
        }

        public OfferInvalidPeriodException(string message)
            : base(message)
        {
        }

        public OfferInvalidPeriodException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Restores the base Exception state, such as the message, from serialized data during
        /// deserialization.
        /// </summary>
        protected OfferInvalidPeriodException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
