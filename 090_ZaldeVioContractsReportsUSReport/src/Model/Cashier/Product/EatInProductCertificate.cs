/*
 * Computes the sale and discount amount for the two gift-certificate product codes. It reads only
 * the session chosen by FindLastOperator, then keeps those matching this cashier's id and login.
 * No pod filter is applied, so every pod counts.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    public class EatInProductCertificate : ProductCertificate<ProductMixEatIn>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public EatInProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Must precede GetProductCard, which calls FilterBy and so reads CashierId and Login
            // from this field.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
        {
            // Both id and login must match; a session with this id but another login is dropped.
            return mapper.WhereIdEquals(_operatorSession.CashierId)
                         .WhereLoginEquals(_operatorSession.Login)
                         .Product();
        }
    }
}
