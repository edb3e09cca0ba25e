/*
 * Does the same DT-pod product-card calculation as the sale variant, but the constructor asks
 * GetProductCard for REFUND operations only, so Amount holds the cashier's refunds. Only the
 * Amount of the returned item is kept; its quantity is dropped.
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

    public class DriveThruProductCardRefund : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public DriveThruProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Must come before GetProductCard, since FilterBy reads the session from this field.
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
        /// Matches the cashier id and requires a logged-in session, the same as the sale card.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
               .WhereIdEquals(_operatorSession.CashierId)
               .WhereLoggedIn()
               .Product();
    }
}
