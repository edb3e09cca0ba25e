/*
 * Defines each service error as a pair: an exception derived from OffersServiceException, and a
 * DataContract fault derived from OffersServiceFault. The exception constructors pass an ErrorCode
 * member, a message that names the offending value, and an HTTP status to the base. Every
 * exception here passes HttpStatusCode.InternalServerError, whatever the error. Each ToFault
 * override builds a new fault that copies the ErrorCode and any payload, such as a tag id, offer
 * id, email, limit or type name, into serializable members. Only ModelValidationFault also carries
 * message text.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net;
using System.ComponentModel.DataAnnotations;

namespace OffersServer.ServiceModel.Exceptions
{
    #region Public Exceptions

    public class InvalidTagIdException : OffersServiceException
    {
        public string TagId { get; private set; }
        /// <summary>
        /// Concatenating a null tagId into the message yields just the prefix, since string
        /// concatenation treats null as empty.
        /// </summary>
        public InvalidTagIdException(string tagId)
            : base( ErrorCode.InvalidTagId, "Invalid or unknown tag id: " + tagId, HttpStatusCode.InternalServerError)
        {
            this.TagId = tagId;
        }

        /// <summary>
        /// The fault gets only the code and the raw tag id, not the message text.
        /// </summary>
        public override OffersServiceFault ToFault()
        {
            return new InvalidTagIdFault { ErrorCode = this.ErrorCode, TagId = this.TagId };
        }
    }
    

    [DataContract]
    public class InvalidTagIdFault : OffersServiceFault
    {
        /// <summary>
        /// DataMember has no Name here, so the member is serialized as TagId in Pascal case, unlike
        /// the camelCase request fields.
        /// </summary>
        [DataMember]
        public string TagId { get; set; }
    }

    public class InvalidTemplateIdException : OffersServiceException
    {
        public long TemplateId { get; private set; }
        /// <summary>
        /// The long id is converted to text by concatenation, for example 42 gives "Invalid or
        /// unknown promotion template id: 42".
        /// </summary>
        public InvalidTemplateIdException(long templateId)
            : base(ErrorCode.InvalidTemplateId, "Invalid or unknown promotion template id: " + templateId, HttpStatusCode.InternalServerError)
        {
            this.TemplateId = templateId;
        }

        public override OffersServiceFault ToFault()
        {
            return new InvalidTemplateIdFault { ErrorCode = this.ErrorCode, TemplateId = this.TemplateId };
        }
    }

    [DataContract]
    public class InvalidTemplateIdFault : OffersServiceFault
    {
        [DataMember]
        public long TemplateId { get; set; }
    }    

    public class InvalidPromotionIdException : OffersServiceException
    {
        public long PromotionId { get; private set; }
        public InvalidPromotionIdException(long promotionId)
            : base(ErrorCode.InvalidPromotionId, "Invalid or unknown promotion id: " + promotionId, HttpStatusCode.InternalServerError)
        {
            this.PromotionId = promotionId;
        }

        public override OffersServiceFault ToFault()
        {
            return new InvalidPromotionIdFault { ErrorCode = this.ErrorCode, PromotionId = this.PromotionId };
        }
    }

    [DataContract]
    public class InvalidPromotionIdFault : OffersServiceFault
    {
        [DataMember]
        public long PromotionId { get; set; }
    }

    public class InvalidOfferIdException : OffersServiceException
    {
        public long OfferId { get; private set; }
        public InvalidOfferIdException(long offerId)
            : base(ErrorCode.InvalidOfferId, "Invalid or unknown offer id: " + offerId, HttpStatusCode.InternalServerError)
        {
            this.OfferId = offerId;
        }

        public override OffersServiceFault ToFault()
        {
            return new InvalidOfferIdFault { ErrorCode = this.ErrorCode, OfferId = this.OfferId };
        }
    }

    [DataContract]
    public class InvalidOfferIdFault : OffersServiceFault
    {
        [DataMember]
        public long OfferId { get; set; }
    }

    public class WrongCaptchaAnswerException : OffersServiceException
    {
        /// <summary>
        /// Carries no payload, so WrongCaptchaAnswerFault holds only the error code.
        /// </summary>
        public WrongCaptchaAnswerException()
            : base(ErrorCode.WrongCaptchaAnswer, "Wrong captcha answer", HttpStatusCode.InternalServerError)
        {
        }

        public override OffersServiceFault ToFault()
        {
            return new WrongCaptchaAnswerFault { ErrorCode = this.ErrorCode };
        }
    }

    [DataContract]
    public class WrongCaptchaAnswerFault : OffersServiceFault
    {

    }

    public class EmailAlreadyRegisteredException : OffersServiceException
    {
        public string Email { get; private set; }
        /// <summary>
        /// The email is both embedded in the message and kept in Email for ToFault.
        /// </summary>
        public EmailAlreadyRegisteredException(string email)
            : base( ErrorCode.EmailAlreadyRegistered, "E-mail was already registered: " + email, HttpStatusCode.InternalServerError)
        {
            this.Email = email;
        }

        public override OffersServiceFault ToFault()
        {
            return new EmailAlreadyRegisteredFault { ErrorCode = this.ErrorCode, Email = this.Email };
        }
    }

    [DataContract]
    public class EmailAlreadyRegisteredFault : OffersServiceFault
    {
        [DataMember]
        public string Email { get; set; }
    }

    public class EmailNotRegisteredException : OffersServiceException
    {
        public string Email { get; private set; }
        public EmailNotRegisteredException(string email)
            : base( ErrorCode.EmailNotRegistered, "E-mail is not registered: " + email, HttpStatusCode.InternalServerError)
        {
            this.Email = email;
        }

        public override OffersServiceFault ToFault()
        {
            return new EmailNotRegisteredFault { ErrorCode = this.ErrorCode, Email = this.Email };
        }
    }

    [DataContract]
    public class EmailNotRegisteredFault : OffersServiceFault
    {
        [DataMember]
        public string Email { get; set; }
    }
    
    public class AccessDeniedException : OffersServiceException
    {
        public AccessDeniedException()
            : base( ErrorCode.AccessDenied, "Access denied", HttpStatusCode.InternalServerError)
        {
        }

        /// <summary>
        /// This overload changes only the exception's Message; ToFault below sends the same
        /// code-only fault for both constructors.
        /// </summary>
        public AccessDeniedException(string message)
            : base( ErrorCode.AccessDenied, "Access denied: " + message, HttpStatusCode.InternalServerError)
        {
        }

        public override OffersServiceFault ToFault()
        {
            return new AccessDeniedFault { ErrorCode = this.ErrorCode };
        }
    }

    [DataContract]
    public class AccessDeniedFault : OffersServiceFault
    {

    }


    public class InvalidConfirmationCodeException : OffersServiceException
    {
        public string Code { get; private set; }
        /// <summary>
        /// Keeps the rejected code so the fault can return it to the caller.
        /// </summary>
        public InvalidConfirmationCodeException(string code)
            : base(ErrorCode.InvalidConfirmationCode, "Invalid confirmation code: " + code, HttpStatusCode.InternalServerError)
        {
            this.Code = code;
        }

        public override OffersServiceFault ToFault()
        {
            return new InvalidConfirmationCodeFault { ErrorCode = this.ErrorCode, Code = this.Code };
        }
    }

    [DataContract]
    public class InvalidConfirmationCodeFault : OffersServiceFault
    {
        [DataMember]
        public string Code { get; set; }
    }


    public class InvalidCategoryIdException : OffersServiceException
    {
        public int CategoryId { get; private set; }
        public InvalidCategoryIdException(int categoryId)
            : base(ErrorCode.InvalidCategoryId, "Invalid category id: " + categoryId, HttpStatusCode.InternalServerError)
        {
            this.CategoryId = categoryId;
        }

        public override OffersServiceFault ToFault()
        {
            return new InvalidCategoryIdFault { ErrorCode = this.ErrorCode, CategoryId = this.CategoryId };
        }
    }

    [DataContract]
    public class InvalidCategoryIdFault : OffersServiceFault
    {
        [DataMember]
        public int CategoryId { get; set; }
    }

    public class TagIdChangesLimitExceededException : OffersServiceException
    {
        /// <summary>
        /// Holds the limit passed in by the caller, not the number of changes attempted.
        /// </summary>
        public int TagIdChangesLimit { get; private set; }

        public TagIdChangesLimitExceededException(int tagIdChangesLimit)
            : base(ErrorCode.TagIdChangesLimitExceeded, "Exceeded the limit of Tag Id changes: " + tagIdChangesLimit, HttpStatusCode.InternalServerError)
        {
            TagIdChangesLimit = tagIdChangesLimit;
        }

        public override OffersServiceFault ToFault()
        {
            return new TagIdChangesLimitExceededFault { ErrorCode = ErrorCode, TagIdChangesLimit = TagIdChangesLimit };
        }
    }

    [DataContract]
    public class TagIdChangesLimitExceededFault : OffersServiceFault
    {
        [DataMember]
        public int TagIdChangesLimit { get; set; }
    }

    [DataContract]
    public class InvalidRequestException : OffersServiceException
    {
        /// <summary>
        /// The message detail is prefixed with "Invalid Request: " and does not reach the fault.
        /// </summary>
        public InvalidRequestException(string message)
            : base(ErrorCode.InvalidRequest, "Invalid Request: " + message, HttpStatusCode.InternalServerError)
        {
        }

        public override OffersServiceFault ToFault()
        {
            // The code is set from the ErrorCode.InvalidRequest member directly, the same member
            // passed to the base constructor.
            return new InvalidRequestFault { ErrorCode = ErrorCode.InvalidRequest };
        }
    }

    [DataContract]
    public class InvalidRequestFault : OffersServiceFault
    {

    }

    public class UnexpectedInternalError : OffersServiceException
    {
        /// <summary>
        /// inner must not be null, because inner.Message is read while building the base
        /// constructor's arguments; the inner exception's message becomes this exception's message.
        /// </summary>
        public UnexpectedInternalError(Exception inner)
            : base(ErrorCode.UnexpectedInternalError, inner.Message, inner, HttpStatusCode.InternalServerError)
        {
        }


        public override OffersServiceFault ToFault()
        {
            // Exposes only the inner exception's full type name, for example
            // "System.InvalidOperationException", not its message or stack trace.
            return new UnexpectedInternalErrorFault { ErrorCode = this.ErrorCode, InnerExceptionType = this.InnerException.GetType().FullName };
        }
    }

    [DataContract]
    public class UnexpectedInternalErrorFault : OffersServiceFault
    {
        [DataMember]
        public string InnerExceptionType { get; set; }
    }

    public class ModelValidationException : OffersServiceException
    {
        /// <summary>
        /// exception must not be null; its Message, which Utils.Validate builds as the
        /// newline-joined error messages, becomes this exception's Message.
        /// </summary>
        public ModelValidationException(ValidationException exception)
            : base(ErrorCode.ModelValidation, exception.Message, exception, HttpStatusCode.InternalServerError)
        {
        }

        public override OffersServiceFault ToFault()
        {
            // Passes Message through, so the caller receives every failed rule's text in
            // ErrorMessage.
            return new ModelValidationFault(Message) { ErrorCode = this.ErrorCode };
        }
    }

    [DataContract]
    public class ModelValidationFault : OffersServiceFault
    {
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The only constructor requires the message, so the class has no parameterless
        /// constructor.
        /// </summary>
        public ModelValidationFault(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }

    #endregion
}
