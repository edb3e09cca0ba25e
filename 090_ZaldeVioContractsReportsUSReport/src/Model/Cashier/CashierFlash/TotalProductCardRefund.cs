/*
 * Computes the product-card refund amount for one cashier from product-mix data. The constructor
 * stores the operator session, then asks the ProductCard base for the card of REFUND operations
 * and keeps only its Amount. The overrides pick the first operator session and narrow products to
 * those under the session's cashier id.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    public class TotalProductCardRefund : ProductCard<ProductMixTotalReduce>, IProductCardAmount
    {
        #region Fields 

        private readonly OperatorSession _operatorSession;

        #endregion

        #region Properties

        public decimal Amount { get; }
        
        #endregion

        #region Constructors

        public TotalProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {            
            // Set first so that FilterBy sees it if GetProductCard reaches it during the
            // constructor.
            _operatorSession = operatorSession;
            
            Amount = GetProductCard(mapper, OperationTypes.REFUND).Amount;
        }

        #endregion

        #region Methods

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
        {
            return mapper.FindFirstOperator();
        }

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
        {
            // Matches on cashier id only; the certificate totals also match on login.
            return mapper.WhereIdEquals(_operatorSession.CashierId).Product();
        }

        #endregion        
    }
}
