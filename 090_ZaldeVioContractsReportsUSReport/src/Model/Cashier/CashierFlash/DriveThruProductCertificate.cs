/*
 * Computes the SALE plus DISCOUNT amount for product certificates in the DT pod for one cashier,
 * using the GetProductCard method inherited through ProductCertificate. Unlike the DT card
 * classes, the cashier filter requires the session login to match exactly, not just any logged-in
 * session.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.Filters;
    using Mapping.ProductMix;
    using Product;
    using Reduce;

    public class DriveThruProductCertificate : ProductCertificate<ProductMixTotalReduce>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public DriveThruProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before GetProductCard so that FilterBy finds CashierId and Login if that call
            // reaches it.
            _operatorSession = operatorSession;

            Amount = GetProductCard(
                mapper,
                OperationTypes.SALE,
                OperationTypes.DISCOUNT)
                .Amount;
        }

        public decimal Amount { get; }

        public override IProductMixPosMap FilterByPodShort(IProductMixPosMap mapper)
            => mapper.WherePodshortEquals(PodShortType.DT);

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
            => mapper.FindFirstOperator();

        /// <summary>
        /// Both conditions apply, so a session of the same cashier under a different login is
        /// excluded.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
