/*
 * Totals refunds of gift coupon products whose id is among the given gift certificate codes,
 * folding the product mix into a quantity and an amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class GiftCertificateRefunds
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        /// <summary>
        /// Callers choose which certificate codes count, and a product matching any code passed is
        /// kept.
        /// </summary>
        public GiftCertificateRefunds(IFamilyGroupSource mapper, params GiftCertificateProductCodes[] giftCertificateProductCodes)
        {
            var refunds = mapper
                .FamilyGroup()
                .WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON) 
                .Product()
                .WhereIdIn(giftCertificateProductCodes)
                .OperationType()
                .WhereTypeNameIn(OperationTypes.REFUND)
                .ProductMix()
                .Reduce<ProductMixTotalReduce>()
                .Value;
            Quantity = refunds.Quantity;
            Amount = refunds.Amount;
        }

        /// <summary>
        /// A call with only the mapper binds here rather than to the params overload, so it uses
        /// the two standard certificate codes, the same pair that GiftCardRefunds excludes.
        /// </summary>
        public GiftCertificateRefunds(IFamilyGroupSource mapper) : this(mapper, GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
        {
        }
    }
}
