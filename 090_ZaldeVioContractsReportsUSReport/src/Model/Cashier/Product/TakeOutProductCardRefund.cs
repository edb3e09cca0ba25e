/*
 * Computes the quantity and amount of take-out card refunds for a cashier session. A single
 * GetProductCard call with REFUND yields the item whose Amount and Quantity are copied into the
 * properties. Rows go through the last-operator lookup, and then product rows must match the
 * session's CashierId and Login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Reduce;

    public class TakeOutProductCardRefund : ProductCard<ProductMixTakeOut>, IProductCard, IProductCardQuantity, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;
        /// <summary>
        /// Holds the single item that both properties are copied from.
        /// </summary>
        private readonly Item _value;

        public TakeOutProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            _value = GetProductCard(mapper, OperationTypes.REFUND);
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
