/*
 * Computes one drive-thru card amount for a cashier session. The constructor passes the mapper
 * with the SALE and DISCOUNT operation types to the inherited GetProductCard and keeps only the
 * Amount of the returned item. The overrides limit rows to the DT pod, take the last operator and
 * select that cashier's product rows through WhereNotLoggedIn.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout
{
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Product;
    using Reduce;

    public class DriveThruProductCard : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        /// <summary>
        /// Assigned before GetProductCard runs, because FilterBy reads it and would see null if
        /// that call reaches FilterBy.
        /// </summary>
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public DriveThruProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override IProductMixPosMap FilterByPodShort(IProductMixPosMap mapper) => mapper.WherePodshortEquals(PodShortType.DT);

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper) => mapper.FindLastOperator();

        /// <summary>
        /// Matches on CashierId with WhereNotLoggedIn rather than a Login match, unlike the
        /// drive-thru certificate classes.
        /// </summary>
        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereNotLoggedIn()
                .Product();
    }
}
