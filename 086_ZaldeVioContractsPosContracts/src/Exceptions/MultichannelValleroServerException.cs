using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.PosContracts.Exceptions
{
    /// <summary>
    /// Base class for all Multichannel VALLERO Server exceptions
    /// </summary>
    [Serializable]
    public class MultichannelValleroServerException : Exception
    {
        /// <summary>
        /// Constructor of Multichannel VALLERO Server base exception which will be thrown each time server returns non zero result
        /// </summary>
        public MultichannelValleroServerException(int valleroServerResultCode)
            : base(StringExtensions.Fmt("Vallero server error: {0}", valleroServerResultCode))
        {
            // Only this constructor sets ResultCode, so callers can branch on the server's numeric
            // result rather than parsing the message; instances built with the other constructors
            // report zero.
            ResultCode = valleroServerResultCode;
        }

        /// <summary>
        /// Constructor of Multichannel VALLERO Server base exception
        /// </summary>
        public MultichannelValleroServerException()
        {
        }

        /// <summary>
        /// Constructor of Multichannel VALLERO Server base exception
        /// </summary>
        /// <param name="message">Message</param>
        public MultichannelValleroServerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of Multichannel VALLERO Server base exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public MultichannelValleroServerException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor of Multichannel VALLERO Server base exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected MultichannelValleroServerException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            // The key must match the name written in GetObjectData; if the entry is absent,
            // GetInt32 throws a SerializationException, so renaming either side alone breaks
            // deserialization of this exception and of any stored or remoted instance.
            ResultCode = info.GetInt32("ResultCode");
        }

        /// <summary>
        /// Gets the client result code that caused exceptions
        /// </summary>
        public int ResultCode { get; private set; }

        /// <summary>
        /// Get object data
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            // serialize Exception
            base.GetObjectData(info, context);

            // add custom info to serializable object
            info.AddValue("ResultCode", this.ResultCode);
        }
    }
}
