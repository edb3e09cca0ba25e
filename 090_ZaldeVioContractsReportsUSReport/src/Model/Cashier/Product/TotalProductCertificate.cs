/*
 * Computes the total certificate amount for a cashier session from SALE and DISCOUNT operations
 * over ProductMixTotalReduce, without overriding FilterByPodShort. The last operator is taken, and
 * product rows are kept where CashierId and Login match the session. Only Amount is read from the
 * GetProductCard result.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Reduce;

    public class TotalProductCertificate : ProductCertificate<ProductMixTotalReduce>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public TotalProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // FilterBy reads this field, so it is set before GetProductCard.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper) => mapper.FindLastOperator();

        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
