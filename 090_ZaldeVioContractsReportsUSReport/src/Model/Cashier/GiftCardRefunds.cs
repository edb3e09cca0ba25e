/*
 * Totals refunds of gift coupon products that are not one of the two gift certificate codes,
 * giving the gift card share of refunds as a product-mix quantity and amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class GiftCardRefunds
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public GiftCardRefunds(IFamilyGroupSource mapper)
        {
            var refunds = mapper
                .FamilyGroup()
                .WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product()
                .WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE) 
                .OperationType()
                .WhereTypeNameIn(OperationTypes.REFUND)
                .ProductMix()
                .Reduce<ProductMixTotalReduce>()
                .Value;

            Quantity = refunds.Quantity;
            Amount = refunds.Amount;
        }
    }
}
