/*
 * A request to run one offer for one customer, wrapping the promotion request together with the
 * customer and offer ids that RunOffer receives.
 */
using System;
using System.Runtime.Serialization;

using ZaldeVio.Contracts.PosContracts.Promotion;

namespace ZaldeVio.Contracts.PosContracts.Offers
{
    [Serializable]
    [DataContract]
    public class RunOfferRequest
    {
        [DataMember(Name = "promotionRequest")]
        public PromotionRequest PromotionRequest { get; set; }

        [DataMember(Name = "customerId")]
        public int CustomerId { get; set; }

        [DataMember(Name = "offerId")]
        public long OfferId { get; set; }
    }
}
