/*
 * Login failure exception with a fixed message that names neither user nor password.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Exceptions
{
    public class InvalidUserOrPasswordException : OffersServiceException
    {
        public InvalidUserOrPasswordException()
            : base(ErrorCode.InvalidUserOrPassword, "Invalid user or password")
        {
        }
        /// <summary>
        /// The fault holds only the error code, so clients cannot tell which credential failed.
        /// </summary>
        public override OffersServiceFault ToFault()
        {
            return new InvalidUserOrPasswordFault { ErrorCode = ErrorCode };
        }
    }

    [DataContract]
    public class InvalidUserOrPasswordFault : OffersServiceFault
    {
        public InvalidUserOrPasswordFault() { }
    }
}
