/*
 * Reduces the product mix amount for gift-coupon family items, leaving out the two listed gift
 * certificate codes and keeping sale and discount operation types. It implements
 * IProductCardAmount, which PercentDriveThru takes for its card inputs.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class ProductCard : IProductCardAmount {
        public decimal Amount {
            get;
        }

        public ProductCard (IFamilyGroupSource mapper) {
            // Filter order is family group name, then product id exclusion, then operation type
            // names, then product mix; only the reduced Amount is kept.
            Amount = mapper.FamilyGroup ().WhereGroupNameEquals (FamilyGroupName.GIFT_COUPON)
                .Product ().WhereIdNotIn (GiftCertificateProductCodes.GIFT_CERT_1_CODE,
                    GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType ().WhereTypeNameIn (OperationTypes.SALE, OperationTypes.DISCOUNT).ProductMix ()
                .Reduce<ProductMixTotalReduce> ().Value.Amount;
        }
    }
}
