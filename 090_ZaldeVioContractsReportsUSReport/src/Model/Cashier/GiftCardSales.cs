/*
 * Totals sales of gift coupon products other than the two gift certificate codes, folded by
 * ProductMixTotalReduce into a quantity and an amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class GiftCardSales
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public GiftCardSales(IFamilyGroupSource mapper)
        {
            var sales = mapper
                .FamilyGroup()
                .WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product()
                .WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType()
                .WhereTypeNameIn(OperationTypes.SALE, OperationTypes.DISCOUNT)
                .ProductMix()
                .Reduce<ProductMixTotalReduce>()
                .Value;

            Quantity = sales.Quantity;
            Amount = sales.Amount;
        }
    }
}
