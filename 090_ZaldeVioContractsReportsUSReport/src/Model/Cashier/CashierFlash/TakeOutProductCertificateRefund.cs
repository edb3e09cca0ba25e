/*
 * Computes the amount and quantity of REFUND operations for take-out product certificates for one
 * cashier, from the single Item that GetProductCard returns. As in the sale certificate, the
 * cashier filter matches both id and login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Product;

    public class TakeOutProductCertificateRefund : ProductCertificate<ProductMixTakeOut>, IProductCertificate
    {
        private readonly OperatorSession _operatorSession;

        private readonly Item _value;

        public TakeOutProductCertificateRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set first because FilterBy reads CashierId and Login from it.
            _operatorSession = operatorSession;

            _value = GetProductCard(
                mapper,
                OperationTypes.REFUND);

            // Amount and Quantity come from the same Item, so they describe the same operations.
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
