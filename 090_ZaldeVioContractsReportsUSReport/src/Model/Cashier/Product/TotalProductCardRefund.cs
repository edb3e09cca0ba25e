/*
 * Computes the total card refund amount for a cashier session by passing only REFUND to
 * GetProductCard and keeping the Amount. It overrides GetLastOperator with FindLastOperator, which
 * TotalProductCard does not, and keeps rows matching the session's CashierId and Login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Reduce;

    public class TotalProductCardRefund : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public TotalProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before the base call, since FilterBy reads it.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.REFUND).Amount;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper) => mapper.FindLastOperator();

        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
