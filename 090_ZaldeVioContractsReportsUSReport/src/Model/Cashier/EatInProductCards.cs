using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    // Gift cards and certificates sold or refunded as eat-in, for the cash reports (122) that take them from a product mix
    // root or POS: read as TakeOutProductCard(Refund) and TakeOutProductCertificate(Refund) read the take-out ones.

    public class EatInProductCard : IProductCard
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public EatInProductCard(IFamilyGroupSource mapper)
        {
            var value = mapper.FamilyGroup().WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product().WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType().WhereTypeNameIn(OperationTypes.SALE, OperationTypes.DISCOUNT)
                .ProductMix().Reduce<ProductMixEatIn>().Value;

            Quantity = value.Quantity;
            Amount = value.Amount;
        }
    }

    public class EatInProductCardRefund : IProductCard
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public EatInProductCardRefund(IFamilyGroupSource mapper)
        {
            var value = mapper.FamilyGroup().WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product().WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType().WhereTypeNameIn(OperationTypes.REFUND)
                .ProductMix().Reduce<ProductMixEatIn>().Value;

            Quantity = value.Quantity;
            Amount = value.Amount;
        }
    }

    public class EatInProductCertificate : IProductCertificate, IProductCertificateAmount
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public EatInProductCertificate(IFamilyGroupSource mapper)
        {
            var value = mapper.FamilyGroup().WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product().WhereIdIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType().WhereTypeNameIn(OperationTypes.SALE, OperationTypes.DISCOUNT)
                .ProductMix().Reduce<ProductMixEatIn>().Value;

            Quantity = value.Quantity;
            Amount = value.Amount;
        }
    }

    public class EatInProductCertificateRefund : IProductCertificate, IProductCertificateAmount
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public EatInProductCertificateRefund(IFamilyGroupSource mapper)
        {
            var value = mapper.FamilyGroup().WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product().WhereIdIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType().WhereTypeNameIn(OperationTypes.REFUND)
                .ProductMix().Reduce<ProductMixEatIn>().Value;

            Quantity = value.Quantity;
            Amount = value.Amount;
        }
    }
}
