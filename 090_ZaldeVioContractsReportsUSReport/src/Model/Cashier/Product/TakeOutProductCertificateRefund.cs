/*
 * Computes the quantity and amount of take-out certificate refunds for a cashier session by
 * calling GetProductCard once with REFUND and copying the result's Amount and Quantity. Rows are
 * limited through the last operator and a match on the session's CashierId and Login, as in the
 * sale version.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Reduce;

    public class TakeOutProductCertificateRefund : ProductCertificate<ProductMixTakeOut>,
        IProductCertificate, IProductCertificateAmount, IProductCertificateQuantity
    {
        private readonly OperatorSession _operatorSession;
        private readonly Item _value;

        public TakeOutProductCertificateRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // Only REFUND is passed, so sales and discounts are not counted here.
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
