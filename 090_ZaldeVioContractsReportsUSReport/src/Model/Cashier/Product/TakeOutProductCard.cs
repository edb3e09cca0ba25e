/*
 * Computes both the quantity and the amount of take-out card sales for a cashier session. The
 * constructor calls GetProductCard once with SALE and DISCOUNT, stores the item in _value and
 * copies its Amount and Quantity into read-only properties, so both figures come from the same
 * call. FilterBy keeps rows matching the session's CashierId and Login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Reduce;

    public class TakeOutProductCard : ProductCard<ProductMixTakeOut>, IProductCard, IProductCardQuantity, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;
        private readonly Item _value;

        public TakeOutProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before GetProductCard because FilterBy reads it.
            _operatorSession = operatorSession;
            _value = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT);
            Amount = _value.Amount;
            Quantity = _value.Quantity;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper) => mapper.FindLastOperator();

        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();

        public int Quantity { get; }

        public decimal Amount { get; }
    }
}
