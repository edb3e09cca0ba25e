/*
 * Declares a serializable exception for offers that were already redeemed, with the tag id in its
 * message. It also has the usual message, inner-exception and serialization constructors, each
 * passed through to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    /// <summary>
    /// Marked serializable so instances can be serialized and rebuilt, which needs the protected
    /// constructor at the end.
    /// </summary>
    [Serializable]
    public class OffersAlreadyRedeemedException : Exception
    {
        #region Constructors and Destructors

        // For guidelines regarding the creation of new exception types, see    
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dncscol/html/csharp07192001.asp

        public OffersAlreadyRedeemedException(int tagId)
            : base("Already Redeemed Id: {0}".Fmt(tagId))
        {
        }

        public OffersAlreadyRedeemedException()
        {
        }

        /// <summary>
        /// Uses the caller's text as it is, without the id template.
        /// </summary>
        public OffersAlreadyRedeemedException(string message)
            : base(message)
        {
        }

        public OffersAlreadyRedeemedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected OffersAlreadyRedeemedException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
