using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Np6Messaging
{
    /// <summary>
    /// A non-zero status returned by the NP6 messaging library.
    /// </summary>
    [Serializable]
    public class MessagingException : Exception
    {
        public MessagingException(ErrorCodes errorCode)
            : base("NP6 messaging error {0} (0x{1:X})".Fmt(errorCode.ToString("G"), (int) errorCode))
        {
            ErrorCode = errorCode;
        }

        protected MessagingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ErrorCode = (ErrorCodes) info.GetInt32("ErrorCode");
        }

        public ErrorCodes ErrorCode { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", (int) ErrorCode);
        }
    }
}
