/*
 * Computes the REFUND amount for eat-in product certificates for one cashier, keeping only the
 * Amount of the item that GetProductCard returns. Sessions are selected by both cashier id and
 * login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.Filters;
    using Mapping.ProductMix;
    using Product;

    public class EatInProductCertificateRefund : ProductCertificate<ProductMixEatIn>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public EatInProductCertificateRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Assigned first because FilterBy reads CashierId and Login from it.
            _operatorSession = operatorSession;

            Amount = GetProductCard(
                mapper,
                OperationTypes.REFUND)
                .Amount;
        }

        public decimal Amount { get; }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
            => mapper.FindFirstOperator();

        /// <summary>
        /// Matches the filter of the sale certificate, so refunds and sales are counted over the
        /// same sessions.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
