/*
 * Computes one cashier's refund amount for every product except the two gift-certificate codes,
 * limited to DT nodes. It passes REFUND as the single operation type and otherwise uses the same
 * filters as DriveThruProductCard. Sale and refund figures therefore come from separate instances
 * filtered the same way.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    public class DriveThruProductCardRefund : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public DriveThruProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set first, since the GetProductCard call below reaches FilterBy, which reads
            // CashierId from this field during construction.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.REFUND).Amount;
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
