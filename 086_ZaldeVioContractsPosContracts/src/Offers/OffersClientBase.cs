/*
 * Base for offers client plug-ins, built on ServiceBase and IOffersClient. The members every
 * client must supply are abstract: customer lookup by tag, running an offer, redeeming the
 * customer's selected offer, the offers report and Dispose. The remaining members are virtual and
 * throw NotImplementedException until a plug-in overrides them. Callers should therefore use only
 * those the loaded plug-in actually implements.
 */
using System.Collections.Generic;

using ZaldeVio.Contracts.PosContracts.Promotion;
using ZaldeVio.Contracts.PosContracts.Promotion.PromotionSteps;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Offers
{
    public abstract class OffersClientBase : ServiceBase, IOffersClient
    {
        /// <summary>
        /// Dispose any resource used by the client.
        /// </summary>
        public abstract void Dispose();

        public abstract CustomerData RetrieveCustomerInfo(string tagId, bool ignoreCachedData);

        public virtual CustomerData RetrieveCustomer(int customerId, long offerId)
        {
            throw new System.NotImplementedException();
        }

        public virtual CustomerData RetrieveCustomerByMobileCode(string code)
        {
            throw new System.NotImplementedException();
        }

        public virtual CustomerData RetrieveCustomerByValleroRandomCode(string code)
        {
            throw new System.NotImplementedException();
        }

        public abstract PromotionResponse RunOffer(RunOfferRequest runOfferRequest);
        
        /// <summary>
        /// The default throws. An overriding plug-in receives the overriden flag, which is false
        /// unless the caller sets it.
        /// </summary>
        public virtual void RedeemOffer(int customerId, long offerId, bool overriden = false)
        {
            throw new System.NotImplementedException();
        }

        public abstract void RedeemCustomerSelectedOffer(int customerId, bool overriden = false);

        public virtual void RegisterOffer(int customerId, long offerId, string promotionXml)
        {
            throw new System.NotImplementedException();
        }

        public virtual OfferSummaryItem ValidateOffer(RunOfferRequest runOfferRequest)
        {
            throw new System.NotImplementedException();
        }

        public virtual IEnumerable<PromotionStep> GetOfferSteps(long offerId, int customerId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// posId is 0 when the caller omits it.
        /// </summary>
        public abstract string CreateOffersReport(int businessDay, int posId = 0);

        public virtual CustomerDataWithOffers RetrieveCustomerInfoWithOffers(string tagId, bool ignoreCachedData)
        {
            // Unlike the other defaults, this method and RunActiveOffer pass their own name as the
            // exception message, so the error text shows which member is missing.
            throw new System.NotImplementedException("RetrieveCustomerInfoWithOffers");
        }

        public virtual PromotionResponse RunActiveOffer(RunOfferRequest runOfferRequest)
        {
            throw new System.NotImplementedException("RunActiveOffer");
        }
    }
}
