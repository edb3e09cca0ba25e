/*
 * Carries the message and exception type name of a failure reported from elsewhere, alongside its
 * own message and inner exception. Both extra values survive binary serialization: GetObjectData
 * writes them under two fixed keys and the protected constructor reads the same keys back.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    [Serializable]
    public class ResponseDeserializationException : ServiceCommunicationException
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

        public ResponseDeserializationException()
        {
        }

        public ResponseDeserializationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The original message and type name are stored as given, separately from inner, so they
        /// can be set even when no inner exception exists.
        /// </summary>
        public ResponseDeserializationException(string message, string originalMessage, string originalExceptionType, Exception inner)
            : base(message, inner)
        {
            OriginalMessage = originalMessage;
            OriginalExceptionType = originalExceptionType;
        }

        protected ResponseDeserializationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These key strings must match the ones written in GetObjectData exactly, or the
            // values cannot be read back after deserialization.
            _originalExceptionType = info.GetString("ResponseDeserializationException_originalExceptionType");
            _originalMessage = info.GetString("ResponseDeserializationException_originalMessage");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written first so that message, inner exception and stack are kept
            // along with the two extra fields.
            base.GetObjectData(info, context);

            info.AddValue("ResponseDeserializationException_originalExceptionType", _originalExceptionType);
            info.AddValue("ResponseDeserializationException_originalMessage", _originalMessage);
        }
    }
}
