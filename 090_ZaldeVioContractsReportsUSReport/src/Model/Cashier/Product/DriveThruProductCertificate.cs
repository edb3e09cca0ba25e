/*
 * Builds the sale-plus-discount figure for gift certificates at DT for one cashier, and stores
 * only the resulting Amount. The constructor runs the ProductCertificate pipeline once.
 * GetLastOperator is not overridden, so every session that passes FilterBy is counted, not just
 * the last operator's.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    /// <summary>
    /// Sale and discount amount for the two gift-certificate product codes, for this cashier's
    /// sessions that match WhereNotLoggedIn. Only DT nodes are kept.
    /// </summary>
    public class DriveThruProductCertificate : ProductCertificate<ProductMixTotalReduce>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public DriveThruProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Assigned before the pipeline runs, because FilterBy, called from GetProductCard,
            // reads CashierId from it.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override IProductMixPosMap FilterByPodShort(IProductMixPosMap mapper)
        {
            return mapper.WherePodshortEquals(PodShortType.DT);
        }

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
        {
            // Sessions are narrowed to this cashier and to WhereNotLoggedIn first, and only then
            // does Product() move down to their product nodes.
            return mapper.WhereIdEquals(_operatorSession.CashierId)
                         .WhereNotLoggedIn()
                         .Product();
        }
    }
}
