/*
 * Computes the quantity and amount of take-out certificate sales for a cashier session. A single
 * GetProductCard call with SALE and DISCOUNT produces the item in _value, whose Amount and
 * Quantity become the read-only properties. The last-operator lookup and the CashierId plus Login
 * match limit rows to this session.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Reduce;

    public class TakeOutProductCertificate : ProductCertificate<ProductMixTakeOut>,
        IProductCertificate, IProductCertificateAmount, IProductCertificateQuantity
    {
        private readonly OperatorSession _operatorSession;
        private readonly Item _value;

        public TakeOutProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Assigned first, so FilterBy sees the session if GetProductCard reaches it.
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
