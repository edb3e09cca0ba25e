using System;
using System.Net;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;

namespace OffersServer.ServiceModel.Exceptions
{
    /// <summary>
    /// This class represents the base class for all exceptions for the services.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public abstract class OffersServiceException : Exception
    {
        /// <summary>
        /// Converts an exception of this type into a fault object.
        /// </summary>
        /// <returns>The fault object</returns>
        public abstract OffersServiceFault ToFault();
        
        /// <summary>
        /// The error code for this exception.
        /// </summary>
        public ErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// The HTTP status code for fault.
        /// </summary>
        public HttpStatusCode HttpStatusCode { get; private set; }
        
        /// <summary>
        /// Every constructor defaults the HTTP status to 500 unless a caller passes another one.
        /// </summary>
        protected OffersServiceException(ErrorCode errorCode, HttpStatusCode httpStatusCode = HttpStatusCode.InternalServerError)
        {
            this.ErrorCode = errorCode;
            this.HttpStatusCode = httpStatusCode;
        }

        /// <summary>
        /// Initializes a new instance of the OffersServiceException class with the specified error message.
        /// </summary>
        /// <param name="errorCode">Error code for the exception thrown</param>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        protected OffersServiceException(ErrorCode errorCode, string message, HttpStatusCode httpStatusCode = HttpStatusCode.InternalServerError)
            : base(message)
        {
            this.ErrorCode = errorCode;
            this.HttpStatusCode = httpStatusCode;
        }

        /// <summary>
        /// Initializes a new instance of the OffersServiceException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="errorCode">Error code for the exception thrown</param>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        protected OffersServiceException(ErrorCode errorCode, string message, Exception inner, HttpStatusCode httpStatusCode = HttpStatusCode.InternalServerError)
            : base(message, inner)
        {
            this.ErrorCode = errorCode;
            this.HttpStatusCode = httpStatusCode;
        }
    }
}
