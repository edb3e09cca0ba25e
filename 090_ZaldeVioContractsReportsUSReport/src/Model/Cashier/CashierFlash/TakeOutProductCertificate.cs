/*
 * Computes the amount and quantity of SALE plus DISCOUNT operations for take-out product
 * certificates for one cashier. The Item from GetProductCard is kept in a field, and its two
 * values are exposed as properties. Unlike the take-out card classes, the cashier filter also
 * requires the session login to match.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Product;

    public class TakeOutProductCertificate : ProductCertificate<ProductMixTakeOut>, IProductCertificate
    {
        private readonly OperatorSession _operatorSession;

        private readonly Item _value;

        public TakeOutProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Assigned before GetProductCard because FilterBy reads it.
            _operatorSession = operatorSession;

            _value = GetProductCard(
                mapper,
                OperationTypes.SALE,
                OperationTypes.DISCOUNT);

            Amount = _value.Amount;
            Quantity = _value.Quantity;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
            => mapper.FindFirstOperator();

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();

        public int Quantity { get; }

        public decimal Amount { get; }
    }
}
