/*
 * Computes the total certificate refund amount for a cashier session by passing only REFUND to
 * GetProductCard and keeping the returned Amount. Rows go through the last-operator lookup and a
 * CashierId plus Login match, and FilterByPodShort is not overridden.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Reduce;

    public class TotalProductCertificateRefund : ProductCertificate<ProductMixTotalReduce>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public TotalProductCertificateRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Assigned first, because FilterBy dereferences it.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.REFUND).Amount;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper) => mapper.FindLastOperator();

        /// <summary>
        /// Both the cashier id and the login of the session must match.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
