/*
 * Computes the eat-in card amount for a cashier session. SALE and DISCOUNT go to the inherited
 * GetProductCard, and only the Amount of its result is kept. FilterByPodShort is not overridden
 * here; the type argument is ProductMixEatIn instead. FilterBy matches the session's CashierId and
 * Login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Product;

    public class EatInProductCard : ProductCard<ProductMixEatIn>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public EatInProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper) => mapper.FindLastOperator();

        /// <summary>
        /// Rows must match both the CashierId and the Login of the session.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
