/*
 * Computes Drive-Thru gift-coupon amounts. Each class walks a family-group source down to
 * gift-coupon products, keeps or drops the two gift certificate product codes, filters by
 * operation type, and reduces the product mix to a total. Cards exclude the two certificate codes
 * and certificates include only them, so together they split the gift-coupon group without
 * overlap. Sale-and-discount classes and refund classes split it again by operation type. The
 * value is computed once in the constructor and exposed as Amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.FamilyGroup
{
    /// <summary>
    ///  Only Drive-Thru
    /// </summary>
    public class DriveThruProductCard : IProductCardAmount
    {
        /// <summary>
        /// No pod filter is applied in this constructor. The Drive-Thru restriction holds only when
        /// it is reached through the IProductMixPosMap constructor or given a source that is
        /// already narrowed.
        /// </summary>
        public DriveThruProductCard(IFamilyGroupSource mapper)
        {
            // The filters run in order: group name, then product id, then operation type, with
            // each step moving one level down before ProductMix and the total reduce. For example,
            // a gift-coupon product under GIFT_CERT_1_CODE is skipped here and counted by
            // DriveThruProductCertificate instead.
            Amount = mapper.FamilyGroup()
                .WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product()
                .WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType()
                .WhereTypeNameIn(OperationTypes.SALE, OperationTypes.DISCOUNT)
                .ProductMix()
                .Reduce<Reduce.ProductMixTotalReduce>().Value.Amount;
        }

        /// <summary>
        /// Narrows the map to the DT pod and casts the result. The filtered map must also implement
        /// IFamilyGroupSource, or the cast throws InvalidCastException.
        /// </summary>
        public DriveThruProductCard(IProductMixPosMap mapper)
            :
            this((IFamilyGroupSource)mapper.WherePodshortEquals(PodShortType.DT))
        {
        }

        public decimal Amount { get; }
    }

    /// <summary>
    ///  Only Drive-Thru
    /// </summary>
    public class DriveThruProductCardRefund : IProductCardAmount
    {
        /// <summary>
        /// Uses the same chain as DriveThruProductCard, except that only REFUND operations are
        /// kept.
        /// </summary>
        public DriveThruProductCardRefund(IFamilyGroupSource mapper)
        {
            Amount = mapper.FamilyGroup()
                .WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product()
                .WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType()
                .WhereTypeNameIn(OperationTypes.REFUND)
                .ProductMix()
                .Reduce<Reduce.ProductMixTotalReduce>().Value.Amount;
        }

        /// <summary>
        /// Applies the same DT narrowing and cast rule as the DriveThruProductCard constructor.
        /// </summary>
        public DriveThruProductCardRefund(IProductMixPosMap mapper)
            :
            this((IFamilyGroupSource)mapper.WherePodshortEquals(PodShortType.DT))
        {
        }

        public decimal Amount { get; }
    }

    /// <summary>
    /// Only Drive-Thru Gift Certificates & Phone Cards
    /// </summary>
    public class DriveThruProductCertificate : IProductCertificateAmount
    {
        /// <summary>
        /// Uses WhereIdIn rather than WhereIdNotIn, so only the two certificate codes pass. This is
        /// the exact complement of DriveThruProductCard's product set.
        /// </summary>
        public DriveThruProductCertificate(IFamilyGroupSource mapper)
        {
            Amount = mapper.FamilyGroup()
                .WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product()
                .WhereIdIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType()
                .WhereTypeNameIn(OperationTypes.SALE, OperationTypes.DISCOUNT)
                .ProductMix()
                .Reduce<Reduce.ProductMixTotalReduce>().Value.Amount;
        }

        public DriveThruProductCertificate(IProductMixPosMap mapper)
            :
            this((IFamilyGroupSource)mapper.WherePodshortEquals(PodShortType.DT))
        {
        }

        public decimal Amount { get; }
    }

    /// <summary>
    ///  Only Drive-Thru Gift Certificates & Phone Cards
    /// </summary>
    public class DriveThruProductCertificateRefund : IProductCertificateAmount
    {
        /// <summary>
        /// Counts certificate refunds: the two certificate codes with REFUND operations only.
        /// </summary>
        public DriveThruProductCertificateRefund(IFamilyGroupSource mapper)
        {
            Amount = mapper.FamilyGroup()
                .WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product()
                .WhereIdIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType()
                .WhereTypeNameIn(OperationTypes.REFUND)
                .ProductMix()
                .Reduce<Reduce.ProductMixTotalReduce>().Value.Amount;
        }

        /// <summary>
        /// The pod filter is the only narrowing added here; everything else comes from the
        /// IFamilyGroupSource constructor.
        /// </summary>
        public DriveThruProductCertificateRefund(IProductMixPosMap mapper)
            :
            this((IFamilyGroupSource)mapper.WherePodshortEquals(PodShortType.DT))
        {
        }

        public decimal Amount { get; }
    }
}
