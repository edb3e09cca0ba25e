using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.Promotion.PromotionSteps;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
	/// <summary>
	/// Represents the base class for Promotion Engine implementations
	/// </summary>
	public abstract class PromotionEngineBase : ServiceBase, IPromotionEngine
	{
		/// <summary>
		/// Apply the given promotion request to the promotion engine
		/// </summary>
		/// <param name="mode">The Redemption Mode</param>
		/// <param name="request">
		/// The promotion request containing all the pertinent information needed to 
		/// retrieve potential promotions.
		/// </param>
		/// <returns>The result of the promotion processing</returns>
	    public abstract PromotionResponse ApplyPromotionByRedemptionMode(RedemptionMode mode, PromotionRequest request);

		/// <summary>
		/// Apply a specific promotion by its ID
		/// </summary>
		/// <param name="promotionIDs">The promotion IDs</param>
		public abstract PromotionResponse ApplyPromotionByPromotionId(int[] promotionIDs, PromotionRequest request);

		/// <summary>
		/// Apply a specific promotion xml for validation
		/// </summary>
		public abstract PromotionResponse ApplyPromotionByPromotionXml(string promotionXml, PromotionRequest request);

		/// <summary>
		/// The virtual members below throw NotImplementedException unless a derived engine
		/// overrides them. Only the abstract members are guaranteed to be implemented.
		/// </summary>
		public virtual string LoadPromotionById(string promotionId)
		{
			throw new System.NotImplementedException();
		}

		public virtual string LoadPromotionByIdAndKind(string promotionId, PromotionKind kind)
		{
			throw new System.NotImplementedException();
		}

		public virtual IEnumerable<PromotionSummaryItem> GetGeneralPromotions(PromotionRequest promotionRequest)
		{
			throw new System.NotImplementedException();
		}

		public virtual IEnumerable<PromotionStep> GetPromotionSteps(string promotionId)
		{
			throw new System.NotImplementedException();
		}

	    public virtual IEnumerable<OfferSummaryItem> ValidateOffer(IEnumerable<string> promotionXmls, PromotionRequest promotionRequest)
	    {
	        throw new System.NotImplementedException();
	    }

        public virtual IEnumerable<OfferSummaryItem> ValidateBarcodeOffer(PromotionRequest promotionRequest, string barcode)
        {
            throw new System.NotImplementedException();
        }

		public virtual PromotionResponse ApplyTenderTypePromotions(PromotionRequest request)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// posId defaults to 0 when the caller gives none.
		/// </summary>
		public virtual string CreatePromotionAndOffersReport(int businessDay, int posId = 0)
		{
			throw new System.NotImplementedException();
		}

		public virtual IEnumerable<PromotionStep> GetPromotionStepsFromXml(string promotionXml)
		{
			throw new System.NotImplementedException();
		}

		public virtual PromotionResponse ApplyActivePromotionByPromotionId(int[] promotionIDs, PromotionRequest request)
		{
			throw new System.NotImplementedException();
		}

		public virtual PromotionResponse ApplyActivePromotionByPromotionXml(string promotionXml, PromotionRequest request)
		{
			throw new System.NotImplementedException();
		}

        /// <summary>
        /// Every engine must supply both item-sold members, unlike the optional virtual ones above.
        /// </summary>
        public abstract IEnumerable<int> GetProductCodesForOnItemSoldPromotions();

        public abstract PromotionResponse ApplyItemSoldPromotions(PromotionRequest request);
	}
}
