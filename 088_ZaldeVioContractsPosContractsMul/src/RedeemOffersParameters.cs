using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
	/// <summary>
	/// Offers can be given as ids in OffersId or as entries in RedeemOffersInfo. Both lists have to
	/// describe the same offers.
	/// </summary>
	[Serializable]
	[DataContract]
	public class RedeemOffersParameters
	{
		/// <summary>
		/// The id of the customer.
		/// </summary>
		[DataMember]
		public int CustomerId { get; set; }

		/// <summary>
		/// The list of offers to be redeemed.
		/// </summary>
		[DataMember]
		public long[] OffersId { get; set; }

		/// <summary>
		/// Eperimental: list of offers to redeemed with generic codes - needs to be compatible with OffersId, while backwards compat..
		/// </summary>
		[DataMember]
		public IEnumerable<RedeemOfferInfo> RedeemOffersInfo { get; set; }

		/// <summary>
		/// True if the store is to redeem an offer that doesn't exist in HP, the offer id is not used for redemption.
		/// </summary>
		[DataMember]
		public bool Overriden { get; set; }

		/// <summary>
		/// Gets or sets the store id.
		/// </summary>
		[DataMember(IsRequired = false)]
		public int StoreId { get; set; }
	}
}
