/*
 * Attaches an ErrorCode to an exception and adds the code's enum name to the message text. The
 * code survives binary serialization: GetObjectData stores it under a fixed key, and the protected
 * constructor reads it back under the same key.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models;
using ZaldeVio.Framework;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Exceptions
{
    [Serializable]
    public class RequestException : Exception
    {
        /// <summary>
        /// GetObjectData and the deserialization constructor must use the same key, or reading the
        /// code back fails.
        /// </summary>
        private const string ErrorCodeSerializationName = "ErrorCode";
        
        public RequestException(string message, ErrorCode errorCode)
            : base("{0} - Error Code: {1}".Fmt(message, errorCode.ToString("G")))
        {
            ErrorCode = errorCode;
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected RequestException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ErrorCode = (ErrorCode)info.GetValue(ErrorCodeSerializationName, typeof(ErrorCode));
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ErrorCodeSerializationName, ErrorCode, typeof(ErrorCode));
            base.GetObjectData(info, context);
        }

        public ErrorCode ErrorCode { get; set; }
    }
}
