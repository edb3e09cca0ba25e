/*
 * Refund counterpart of the eat-in product card: GetProductCard is asked for REFUND operations
 * only, and its Amount is kept. Pod selection is inherited, and the cashier filter matches both id
 * and login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.Filters;
    using Mapping.ProductMix;
    using Product;

    public class EatInProductCardRefund : ProductCard<ProductMixEatIn>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public EatInProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Initialised before GetProductCard because FilterBy reads it.
            _operatorSession = operatorSession;

            Amount = GetProductCard(
                mapper,
                OperationTypes.REFUND)
                .Amount;
        }

        public decimal Amount { get; }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
            => mapper.FindFirstOperator();

        /// <summary>
        /// Uses the same id-and-login match as the sale variant, so sales and refunds cover the
        /// same sessions.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
