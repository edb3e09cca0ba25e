/*
 * Declares a serializable exception for offer signature mismatches. The id constructor builds its
 * message from a fixed template and the id through Fmt, while the other constructors pass the
 * message and inner exception straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    [Serializable]
    public class OfferSignatureMismatchException : Exception
    {
        #region Constructors and Destructors

        // For guidelines regarding the creation of new exception types, see    
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dncscol/html/csharp07192001.asp

        public OfferSignatureMismatchException(int id)
            : base("Offer expired: {0}".Fmt(id))
        {
        }

        /// <summary>
        /// With no arguments, the base Exception supplies its default message.
        /// </summary>
        public OfferSignatureMismatchException()
        {
        }

        public OfferSignatureMismatchException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the caught exception as InnerException, so the original cause and its stack trace
        /// stay available.
        /// </summary>
        public OfferSignatureMismatchException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected OfferSignatureMismatchException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
