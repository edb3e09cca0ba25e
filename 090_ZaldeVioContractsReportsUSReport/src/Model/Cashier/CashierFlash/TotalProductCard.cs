/*
 * Computes the SALE plus DISCOUNT product-card amount for one cashier, with ProductMixTotalReduce
 * as the type argument. The DT variants use the same type argument but override FilterByPodShort;
 * here pod selection is left to the inherited implementation, and sessions are matched by cashier
 * id alone.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Product;
    using Reduce;

    public class TotalProductCard : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public TotalProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before GetProductCard because FilterBy reads CashierId from it.
            _operatorSession = operatorSession;

            Amount = GetProductCard(
                mapper,
                OperationTypes.SALE,
                OperationTypes.DISCOUNT)
                .Amount;
        }

        public decimal Amount { get; }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
            => mapper.FindFirstOperator();

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper.WhereIdEquals(_operatorSession.CashierId).Product();
    }
}
