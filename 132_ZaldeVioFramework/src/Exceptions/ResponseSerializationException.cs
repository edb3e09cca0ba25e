/*
 * Records the message and full type name of the exception that caused a response serialization
 * failure, and keeps both through binary serialization. GetObjectData writes them under two fixed
 * keys and the protected constructor reads the same keys back.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    [Serializable]
    public class ResponseSerializationException : ServiceCommunicationException
    {
        private string _originalExceptionType;
        private string _originalMessage;

        public string OriginalExceptionType
        {
            get { return _originalExceptionType; }
            set { _originalExceptionType = value; }
        }

        public string OriginalMessage
        {
            get { return _originalMessage; }
            set { _originalMessage = value; }
        }

        public ResponseSerializationException()
        {
        }

        public ResponseSerializationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Only the message and full type name of originalException are kept; it is not attached as
        /// InnerException. A null originalException throws NullReferenceException here.
        /// </summary>
        public ResponseSerializationException(string message, Exception originalException)
            : base(message)
        {
            OriginalMessage = originalException.Message;
            OriginalExceptionType = originalException.GetType().FullName;
        }

        protected ResponseSerializationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These keys must stay identical to those written in GetObjectData.
            _originalExceptionType = info.GetString("ResponseSerializationException_originalExceptionType");
            _originalMessage = info.GetString("ResponseSerializationException_originalMessage");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("ResponseSerializationException_originalExceptionType", _originalExceptionType);
            info.AddValue("ResponseSerializationException_originalMessage", _originalMessage);
        }
    }
}
