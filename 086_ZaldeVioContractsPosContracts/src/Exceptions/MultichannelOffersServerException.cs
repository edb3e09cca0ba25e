using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.PosContracts.Exceptions
{
    /// <summary>
    /// Base class for all Multichannel Offers Server exceptions
    /// </summary>
    [Serializable]
    public class MultichannelOffersServerException : Exception
    {
        /// <summary>
        /// Constructor of Multichannel Offers Server base exception which will be thrown each time server returns non zero result
        /// </summary>
        /// <param name="message">Message</param>
        public MultichannelOffersServerException(string message)
            : base(StringExtensions.Fmt("Offers server error: {0}", message))
        {
        }

        /// <summary>
        /// Constructor of Multichannel Offers Server base exception
        /// </summary>
        public MultichannelOffersServerException()
        {
        }

        /// <summary>
        /// Constructor of Multichannel Offers Server base exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public MultichannelOffersServerException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor of Multichannel Offers Server base exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected MultichannelOffersServerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
