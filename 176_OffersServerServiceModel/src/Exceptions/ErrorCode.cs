/*
 * Lists the result codes the offers service reports, from Success to UnexpectedInternalError, each
 * stored as a short and exposed as a data contract so clients receive every member by name.
 */
namespace OffersServer.ServiceModel.Exceptions
{
	using System.Runtime.Serialization;

	[DataContract]
	public enum ErrorCode : short
	{
		[EnumMember]
		Success = 0,

		[EnumMember]
		InvalidUserOrPassword = 1,

		[EnumMember]
		InvalidSessionId = 2,

		[EnumMember]
		InvalidUserId = 3,

		[EnumMember]
		InvalidTagId = 4,

		[EnumMember]
		InvalidTemplateId = 5,

		[EnumMember]
		InvalidPromotionId = 6,

		[EnumMember]
		InvalidOfferId = 7,

		[EnumMember]
		WrongCaptchaAnswer = 8,

		[EnumMember]
		EmailAlreadyRegistered = 9,

		[EnumMember]
		EmailNotRegistered = 10,

		[EnumMember]
		AccessDenied = 11,

		[EnumMember]
		InvalidConfirmationCode = 12,

		[EnumMember]
		InvalidCategoryId = 13,

		[EnumMember]
		InvalidOffer = 14,

		[EnumMember]
		TagIdChangesLimitExceeded = 15,

		[EnumMember]
		InvalidRequest = 16,

		[EnumMember]
		ModelValidation = 17,

		[EnumMember]
		OfferAlreadyRedeemed = 18,

		[EnumMember]
		InvalidLoyaltyCard = 19,

		[EnumMember]
		InactiveLoyaltyCard = 20,

		[EnumMember]
		InvalidReward = 21,

		/// <summary>
		/// Numbering skips 22, so no member has that value.
		/// </summary>
		[EnumMember]
		OfferNotRedeemed = 23,

		[EnumMember]
		UnexpectedInternalError = 99
	}
}
