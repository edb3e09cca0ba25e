/*
 * Carries a service failure whose original exception could not be rebuilt, keeping that
 * exception's message and type name as plain strings beside a fixed message.
 */
using System;


namespace ZaldeVio.Sdk.Communicator
{
    [Serializable]
    public class ServiceException : Exception
    {
        private const string ServiceExceptionMessage = "There was an error deserializing the original ZaldeVio service operation exception. The original exception details can be found at the OriginalExceptionMessage and OriginalExceptionType properties.";
        public String OriginalExceptionMessage { get; set; }
        public String OriginalExceptionType { get; set; }

        /// <summary>
        /// Message always comes from the constant, never from originalMessage; the inner exception
        /// is handed to the base unchanged.
        /// </summary>
        public ServiceException(String originalMessage, String originalExceptionType, Exception innerException)
            : base(ServiceExceptionMessage, innerException)
        {
            OriginalExceptionMessage = originalMessage;
            OriginalExceptionType = originalExceptionType;
        }
        
    }
}
