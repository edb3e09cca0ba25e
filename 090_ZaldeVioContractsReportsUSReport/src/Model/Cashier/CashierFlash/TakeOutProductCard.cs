/*
 * Computes both the amount and the quantity of SALE plus DISCOUNT product-card operations for one
 * cashier, with ProductMixTakeOut as the type argument. The single Item from GetProductCard is
 * stored, and its two values are exposed as properties. Sessions are selected by cashier id only,
 * with no login or logged-in condition.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Product;

    public class TakeOutProductCard : ProductCard<ProductMixTakeOut>, IProductCard
    {
        private readonly OperatorSession _operatorSession;

        private readonly Item _value;

        public TakeOutProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before GetProductCard because FilterBy reads CashierId from it.
            _operatorSession = operatorSession;

            _value = GetProductCard(
                mapper,
                OperationTypes.SALE,
                OperationTypes.DISCOUNT);

            // Both values come from the same Item, so they describe the same set of operations.
            Amount = _value.Amount;
            Quantity = _value.Quantity;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
            => mapper.FindFirstOperator();

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
               .WhereIdEquals(_operatorSession.CashierId)
               .Product();

        public int Quantity { get; }

        public decimal Amount { get; }
    }
}
