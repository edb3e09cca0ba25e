/*
 * Computes the drive-thru certificate amount for a cashier session from SALE and DISCOUNT
 * operations, keeping only Amount from the item that GetProductCard returns. The overrides
 * restrict rows to the DT pod and take the last operator. They then keep product rows whose
 * cashier id and login both match the session.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Product;
    using Reduce;

    public class DriveThruProductCertificate : ProductCertificate<ProductMixTotalReduce>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public DriveThruProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override IProductMixPosMap FilterByPodShort(IProductMixPosMap mapper) => mapper.WherePodshortEquals(PodShortType.DT);

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper) => mapper.FindLastOperator();

        /// <summary>
        /// Both CashierId and Login must match, so rows from another login of the same cashier are
        /// left out.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
