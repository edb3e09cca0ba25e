/*
 * Computes the eat-in card refund amount for a cashier session by passing only REFUND to
 * GetProductCard and keeping the Amount of the result. It does not override FilterByPodShort; it
 * picks the last operator and keeps product rows matching the session's CashierId and Login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Product;
    using Reduce;

    public class EatInProductCardRefund : ProductCard<ProductMixEatIn>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public EatInProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Must precede GetProductCard, since FilterBy dereferences this field.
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
