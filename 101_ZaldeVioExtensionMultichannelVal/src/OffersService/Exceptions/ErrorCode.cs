/*
 * Numeric error codes stored in a 16-bit short and marked as data contract members so they can be
 * serialized. The values are written in hex, and no two members share a value.
 */
using System.Runtime.Serialization;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Exceptions
{
    [DataContract]
    public enum ErrorCode : short
    {
        /// <summary>
        /// Zero is the default, so an ErrorCode that is never set reads as Success.
        /// </summary>
        [EnumMember]
        Success = 0x00,

        [EnumMember]
        InvalidUserOrPassword = 0x01,
        [EnumMember]
        InvalidSessionId = 0x02,
        [EnumMember]
        InvalidUserId = 0x03,
        [EnumMember]
        InvalidTagId = 0x04,
        [EnumMember]
        InvalidTemplateId = 0x05,
        [EnumMember]
        InvalidPromotionId = 0x06,
        [EnumMember]
        InvalidOfferId = 0x07,
        [EnumMember]
        WrongCaptchaAnswer = 0x08,
        [EnumMember]
        EmailAlreadyRegistered = 0x09,
        [EnumMember]
        EmailNotRegistered = 0x0A,
        [EnumMember]
        AccessDenied = 0x0B,
        [EnumMember]
        InvalidConfirmationCode = 0x0C,

        [EnumMember]
        InvalidCategoryId = 0x0D,
        [EnumMember]
        InvalidOffer = 0x0E,
        [EnumMember]
        TagIdChangesLimitExceeded = 0x0F,
        [EnumMember]
        InvalidRequest = 0x10,
        [EnumMember]
        ModelValidation = 0x11,
        [EnumMember]
        OfferAlreadyRedeemed = 0x12,
        [EnumMember]
        InvalidLoyaltyCard = 0x13,
        [EnumMember]
        InactiveLoyaltyCard = 0x14,
        [EnumMember]
        InvalidReward = 0x15,
        /// <summary>
        /// 0x17 is decimal 23.
        /// </summary>
        [EnumMember]
        OfferNotRedeemed = 0x17,

        /// <summary>
        /// 0x63 is decimal 99, well apart from the other codes, which stay at or below 0x17 (23).
        /// </summary>
        [EnumMember]
        UnexpectedInternalError = 0x63
    }
}
