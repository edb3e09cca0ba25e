/*
 * Immutable pair of an offer id and a promotion id, both fixed when the object is constructed.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class ViewOffer
    {
        public int OfferId { get; }
        public int PromotionId { get; }

        public ViewOffer(int offerId, int promotionId)
        {
            OfferId = offerId;
            PromotionId = promotionId;
        }
    }
}
