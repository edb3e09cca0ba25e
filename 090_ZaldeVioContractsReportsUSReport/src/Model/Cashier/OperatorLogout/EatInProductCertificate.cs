/*
 * Computes the eat-in certificate amount for a cashier session from SALE and DISCOUNT operations;
 * only Amount is taken from the item returned by GetProductCard. Rows are narrowed to the last
 * operator and to product rows whose CashierId and Login match the session, and FilterByPodShort
 * is not overridden.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Product;

    public class EatInProductCertificate : ProductCertificate<ProductMixEatIn>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public EatInProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // Any Quantity on the returned item is dropped; only the amount is exposed.
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper) => mapper.FindLastOperator();

        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
    }
}
