/*
 * Holds the SALE plus DISCOUNT product-card amount for one cashier, limited to the DT pod. The
 * constructor computes it once through the inherited GetProductCard. The three overrides supply
 * the pod filter, the operator pick and the cashier filter.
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

    public class DriveThruProductCard : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public DriveThruProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Assigned before GetProductCard because FilterBy reads it, so it is already set if
            // that call reaches FilterBy.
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
        /// Keeps only sessions of this cashier that are logged in.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
               .WhereIdEquals(_operatorSession.CashierId)
               .WhereLoggedIn()
               .Product();
    }
}
