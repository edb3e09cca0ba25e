/*
 * Computes the sale and discount amount for all products except the two gift-certificate codes,
 * taken from the last operator's session for this cashier and login. FilterByPodShort is not
 * overridden, so every pod is kept. The GetLastOperator hook is used to narrow sessions instead.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    public class EatInProductCard : ProductCard<ProductMixEatIn>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public EatInProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set before GetProductCard, because FilterBy reads CashierId and Login from this
            // field during that call.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
        {
            return mapper.WhereIdEquals(_operatorSession.CashierId)
                         .WhereLoginEquals(_operatorSession.Login)
                         .Product();
        }
    }
}
