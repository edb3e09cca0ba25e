/*
 * Refund counterpart of the take-out product card: GetProductCard is asked for REFUND operations
 * only, and the returned Item supplies both Amount and Quantity. Sessions are selected by cashier
 * id alone.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Product;

    public class TakeOutProductCardRefund : ProductCard<ProductMixTakeOut>, IProductCard
    {
        private readonly OperatorSession _operatorSession;

        private readonly Item _value;

        public TakeOutProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before GetProductCard because FilterBy reads CashierId from it.
            _operatorSession = operatorSession;

            _value = GetProductCard(
                mapper,
                OperationTypes.REFUND);

            Amount = _value.Amount;
            Quantity = _value.Quantity;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
            => mapper.FindFirstOperator();

        /// <summary>
        /// There is no login condition, so every session with this cashier id is included.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .Product();

        public int Quantity { get; }

        public decimal Amount { get; }
    }
}
