/*
 * Computes the REFUND amount for product certificates in the DT pod for one cashier, keeping only
 * the Amount of the item that GetProductCard returns. A session is selected only when both the id
 * and the login of the given session match.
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

    public class DriveThruProductCertificateRefund : ProductCertificate<ProductMixTotalReduce>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public DriveThruProductCertificateRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Assigned before GetProductCard because FilterBy dereferences it.
            _operatorSession = operatorSession;

            Amount = GetProductCard(
                mapper,
                OperationTypes.REFUND)
                .Amount;
        }

        public decimal Amount { get; }

        public override IProductMixPosMap FilterByPodShort(IProductMixPosMap mapper)
            => mapper.WherePodshortEquals(PodShortType.DT);

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
            => mapper.FindFirstOperator();

        /// <summary>
        /// Requiring the login keeps refunds made under another login of the same cashier out of
        /// this total.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
