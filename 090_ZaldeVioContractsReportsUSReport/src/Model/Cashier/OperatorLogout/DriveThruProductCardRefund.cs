/*
 * Computes the drive-thru card refund amount for a cashier session by passing the mapper and only
 * REFUND to the inherited GetProductCard and keeping the returned Amount. The overrides restrict
 * rows to the DT pod and take the last operator. They then select the cashier's product rows
 * through WhereNotLoggedIn rather than by matching the session Login.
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

    public class DriveThruProductCardRefund : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public decimal Amount { get; }

        public DriveThruProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            // Set first, because FilterBy dereferences this field and would hit null if reached
            // during GetProductCard.
            _operatorSession = operatorSession;
            Amount = GetProductCard(mapper, OperationTypes.REFUND).Amount;
        }

        public override IProductMixPosMap FilterByPodShort(IProductMixPosMap mapper) => mapper.WherePodshortEquals(PodShortType.DT);

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper) => mapper.FindLastOperator();

        public override IProductMap FilterBy(IOperatorSessionMap mapper) =>
            mapper.WhereIdEquals(_operatorSession.CashierId)
                .WhereNotLoggedIn()
                .Product();
    }
}
