/*
 * Totals sale and discount operations on gift coupon products whose id is among the given
 * certificate codes, producing a product-mix quantity and amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class GiftCertificateSales
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        /// <summary>
        /// The params array lets a caller pass any set of codes, and the filter keeps products
        /// matching any of them.
        /// </summary>
        public GiftCertificateSales(IFamilyGroupSource mapper, params GiftCertificateProductCodes[] giftCertificateProductCodes)
        {
            var sales = mapper
                .FamilyGroup()
                .WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product()
                .WhereIdIn(giftCertificateProductCodes)
                .OperationType()
                .WhereTypeNameIn(OperationTypes.SALE, OperationTypes.DISCOUNT)
                .ProductMix()
                .Reduce<ProductMixTotalReduce>()
                .Value;

            Quantity = sales.Quantity;
            Amount = sales.Amount;
        }

        /// <summary>
        /// A call with only the mapper binds here rather than to the params overload, so it uses
        /// the two standard codes, the same pair GiftCardSales leaves out, and card and certificate
        /// sales do not overlap.
        /// </summary>
        public GiftCertificateSales(IFamilyGroupSource mapper) : this(mapper, GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
        {
        }
    }
}
