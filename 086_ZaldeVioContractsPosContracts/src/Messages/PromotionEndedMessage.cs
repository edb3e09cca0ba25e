using System;
using System.Collections.Generic;

using ZaldeVio.Contracts.PosContracts.Promotion;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
	/// <summary>A message notifying that a promotion has ended.</summary>
	[Serializable]
	public class PromotionEndedMessage : MessageBase
	{
		#region Constructor

		/// <summary>Initializes a new instance of the <see cref="PromotionEndedMessage" /> class.</summary>
        public PromotionEndedMessage(long promotionId, List<Language> languages, DateTime promotionDate, int orderPlaced, string promotionPod)
			: base("PromotionEnded")
		{
			// The list is stored by reference, so later changes to it by the caller show in the
			// message.
			PromotionId = promotionId;
			Languages = languages;
			PromotionPod = promotionPod;
			PromotionDate = promotionDate;
			OrderPlaced = orderPlaced;
		}
		#endregion

		/// <summary>
		/// Promotion Id.
		/// </summary>
		public long PromotionId { get; set; }

		public List<Language> Languages { get; set; }

        public string PromotionPod { get; set; }

        public DateTime PromotionDate { get; set; }

        public int OrderPlaced { get; set; }
        /// <summary>
        /// A message description.
        /// </summary>

        public static readonly string TopicDescription = "PromotionEnded";


	}
}
