/*
 * Computes one cashier's combined sale and discount amount for every product except the two
 * gift-certificate codes, limited to DT nodes. The constructor runs the ProductCard pipeline once.
 * The two overrides narrow that pipeline to DT nodes and to this cashier's sessions that match
 * WhereNotLoggedIn.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    public class DriveThruProductCard : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public DriveThruProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Must be assigned before GetProductCard runs, because the pipeline calls FilterBy,
            // and FilterBy reads CashierId from this field.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override IProductMixPosMap FilterByPodShort(IProductMixPosMap mapper)
        {
            return mapper.WherePodshortEquals(PodShortType.DT);
        }

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
        {
            return mapper.WhereIdEquals(_operatorSession.CashierId)
                         .WhereNotLoggedIn()
                         .Product();
        }
    }
}
