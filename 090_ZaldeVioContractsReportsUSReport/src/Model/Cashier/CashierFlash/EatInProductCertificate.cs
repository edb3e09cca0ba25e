/*
 * Computes the SALE plus DISCOUNT amount for eat-in product certificates for one cashier, through
 * the GetProductCard method inherited from ProductCertificate. Pod selection is inherited, and a
 * session must match both the cashier id and the login.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.Filters;
    using Mapping.ProductMix;
    using Product;

    public class EatInProductCertificate : ProductCertificate<ProductMixEatIn>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public EatInProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before GetProductCard so that FilterBy finds it set if that call reaches it.
            _operatorSession = operatorSession;

            Amount = GetProductCard(
                mapper,
                OperationTypes.SALE,
                OperationTypes.DISCOUNT)
                .Amount;
        }

        public decimal Amount { get; }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
            => mapper.FindFirstOperator();

        /// <summary>
        /// Narrows to this cashier's sessions under this exact login before taking their products.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper)
            => mapper
               .WhereIdEquals(_operatorSession.CashierId)
               .WhereLoginEquals(_operatorSession.Login)
               .Product();
    }
}
