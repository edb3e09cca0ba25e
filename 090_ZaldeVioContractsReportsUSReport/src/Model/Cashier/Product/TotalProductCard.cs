/*
 * Computes a card amount over ProductMixTotalReduce rows for a cashier session from SALE and
 * DISCOUNT operations, keeping only Amount. Unlike the other total classes, it does not override
 * GetLastOperator. FilterBy keeps rows matching the session's CashierId and Login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Reduce;

    public class TotalProductCard : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public TotalProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before GetProductCard, since FilterBy reads it.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        /// <summary>
        /// Both CashierId and Login from the session must match.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
