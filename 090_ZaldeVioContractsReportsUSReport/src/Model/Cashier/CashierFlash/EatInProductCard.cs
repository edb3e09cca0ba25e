/*
 * Computes the SALE plus DISCOUNT product-card amount for one cashier, with ProductMixEatIn as the
 * type argument. FilterByPodShort is not overridden here, so pod selection is left to the
 * inherited implementation. The cashier filter matches both the id and the exact login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.Filters;
    using Mapping.ProductMix;
    using Product;

    public class EatInProductCard : ProductCard<ProductMixEatIn>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public EatInProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before GetProductCard because FilterBy reads it.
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

        /// <summary>
        /// A session counts only when both its cashier id and its login match.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
               .WhereIdEquals(_operatorSession.CashierId)
               .WhereLoginEquals(_operatorSession.Login)
               .Product();
    }
}
