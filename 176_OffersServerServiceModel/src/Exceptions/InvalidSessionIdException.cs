/*
 * Exceptions for a bad session id or user id, each turning itself into a matching serializable
 * fault that copies its error code and the offending value.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Exceptions
{
    public class InvalidSessionIdException : OffersServiceException
    {
        public string SessionId { get; private set; }
        /// <summary>
        /// Base HTTP status is left at its default, InternalServerError; a null id gives a message
        /// ending right after the colon.
        /// </summary>
        public InvalidSessionIdException(string sessionId)
            : base(ErrorCode.InvalidSessionId, "Invalid or expired session id: " + sessionId)
        {
            SessionId = sessionId;
        }
        public override OffersServiceFault ToFault()
        {
            return new InvalidSessionIdFault { ErrorCode = ErrorCode, SessionId = SessionId };
        }
    }

    [DataContract]
    public class InvalidSessionIdFault : OffersServiceFault
    {
        [DataMember]
        public string SessionId { get; set; }
    }

    public class InvalidUserIdException : OffersServiceException
    {
        public long UserId { get; private set; }
        /// <summary>
        /// Message includes the id, e.g. 42 gives "Invalid or unknown user id: 42".
        /// </summary>
        public InvalidUserIdException(long userId)
            : base(ErrorCode.InvalidUserId, "Invalid or unknown user id: " + userId)
        {
            UserId = userId;
        }
        public override OffersServiceFault ToFault()
        {
            return new InvalidUserIdFault { ErrorCode = ErrorCode, UserId = UserId };
        }
    }

    /// <summary>
    /// No Name on either member, so the wire keys are ErrorCode and UserId.
    /// </summary>
    [DataContract]
    public class InvalidUserIdFault : OffersServiceFault
    {
        [DataMember]
        public long UserId { get; set; }
    }
}
